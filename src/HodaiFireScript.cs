/*
 * Turret projectile: it waits hidden and without a collider under its parent enemy at FirstPoint.
 * Fire detaches and shows it, and Update bends its path by GVector. A hit on the player or the
 * ground runs ShotStop, which plays the impact animation and then returns the shot to the parent,
 * or destroys it if the parent is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HodaiFireScript : MonoBehaviour
{
    public int Damage;
    private GameObject Player;
    private PlayerHP PsHP;
    public Rigidbody2D rb;
    private Timeisstoped ts;
    private bool Saisho = true;
    public Vector3 FirstPoint;

    private GameObject Enemy;
    private SpriteRenderer sr;
    private Collider2D Collider;
    public Vector2 GVector;
    public bool isActive = false;
    private Animator anim;
    private Material DamageMaterial;
    // Start is called before the first frame update
    void Start()
    {
        this.Player = GameObject.FindWithTag("Player");
        PsHP = Player.GetComponent<PlayerHP>();
        rb = GetComponent<Rigidbody2D>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        // The parent at Start is remembered so ShotStop can reattach the shot after Fire detaches
        // it.
        Enemy = transform.parent.gameObject;
        sr = GetComponent<SpriteRenderer>();
        Collider = GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
        Collider.enabled = false;
        sr.enabled = false;
        transform.localPosition = FirstPoint;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive && !ts.stopped)
        {
            // Constant acceleration of -GVector: GVector (0, 9.8) lowers vertical speed by 9.8 per
            // second of running time.
            rb.velocity -= GVector * Time.deltaTime;
        }


    }

    public void Fire()
    {
        isActive = true;
        // Unparenting lets the shot move in world space apart from the turret; the caller sets
        // rb.velocity after Fire.
        transform.parent = null;
        sr.enabled = true;
        Collider.enabled = true;


    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && !ts.stopped && !PsHP.isMuteki)
        {
            PsHP.Damage(Damage);
            StartCoroutine(ShotStop());
        }else if(col.tag == "Ground")
        {
            StartCoroutine(ShotStop());

        }
        
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player" && !ts.stopped && !PsHP.isMuteki)
        {
            PsHP.Damage(Damage);
            StartCoroutine(ShotStop());
        }
        

    }

    IEnumerator ShotStop()
    {
        rb.velocity = Vector3.zero;
        // Disabling the collider at once stops further Enter and Stay hits during the 0.14 s
        // impact.
        Collider.enabled = false;
        anim.Play("Base Layer.MoaiShot");
        float elapsed = 0f;
        isActive = false;
        while (elapsed < 0.14f)
        {
            if (!ts.stopped)
            {
                elapsed += Time.deltaTime;
            }
            yield return null;
        }
        // Unity's == reports a destroyed enemy as null, so a shot whose enemy is gone removes
        // itself.
        if(Enemy != null)
        {
            sr.enabled = false;
            transform.parent = Enemy.transform;
            transform.localPosition = FirstPoint;

        }
        else
        {
            Destroy(gameObject);
        }
        
    }
}
