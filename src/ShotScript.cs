/*
 * Drives an enemy projectile. It waits hidden as a child of its enemy at FirstPoint until Fire
 * detaches it and enables the sprite and collider; Fire sets no velocity. Hitting the player
 * (while time runs and the player is not invulnerable), touching ground, or leaving the view
 * starts ShotStop. ShotStop freezes the shot and plays the impact animation for 0.14 s of
 * unstopped time. Then the shot returns to its enemy for reuse, or destroys itself if the enemy is
 * gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShotScript : MonoBehaviour
{

    [Header("接触時に自機に与えるダメージ")]
    public int Damage;
    [Header("初期ローカル座標")]
    public Vector3 FirstPoint;
    GameObject Player;
    PlayerHP PsHP;
    // Start is called before the first frame update
    void Start()
    {

        Player = GameObject.FindWithTag("Player");
        PsHP = Player.GetComponent<PlayerHP>();
        rb = GetComponent<Rigidbody2D>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        // The object must start parented, because this parent is remembered as the owner to return
        // to.
        Enemy = transform.parent.gameObject;
        sr = GetComponent<SpriteRenderer>();
        Collider = GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
        Collider.enabled = false;
        sr.enabled = false;
        transform.localPosition = FirstPoint;
    }

    public Rigidbody2D rb;
    Timeisstoped ts;
    GameObject Enemy;
    SpriteRenderer sr;
    Collider2D Collider;
    public bool isActive;
    bool Saisho = true;
    Animator anim;
    // Update is called once per frame
    void Update()
    {
        // This only starts ShotStop once isActive is on; ShotStop clears isActive when returning
        // to the enemy, so that branch starts no second ShotStop during its wait.
        if (!sr.isVisible && isActive && !ts.stopped)
        {
            StartCoroutine(ShotStop());
        }

        // isActive turns on only a frame after Fire shows the sprite, and not again in
        // ShotStop's impact wait, where the collider is already off.
        if(sr.enabled && Collider.enabled && !isActive)
        {
            isActive=true;
        }
    }

    public void Fire()
    {
        // Detaching keeps the shot from following the enemy's movement after launch.
        transform.parent=null;
        sr.enabled=true;
        Collider.enabled=true;
    }


    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player"&&!ts.stopped&&!PsHP.isMuteki)
        {
            PsHP.Damage(Damage);
            StartCoroutine(ShotStop());
        }
        else if (col.tag == "Ground")
        {
            StartCoroutine(ShotStop());
        }
    }
    /// <summary>
    /// Stay catches a player who was invulnerable on entry and is still overlapping when
    /// invulnerability ends.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player"&&!ts.stopped&&!PsHP.isMuteki)
        {
            PsHP.Damage(Damage);
            StartCoroutine(ShotStop());
        }
    }


    IEnumerator ShotStop()
    {

        rb.velocity = Vector3.zero;
        Collider.enabled = false;
        anim.Play("Base Layer.MoaiShot");
        float elapsed = 0;
        // A destroyed enemy compares equal to null here, so its shot cleans itself up instead of
        // reattaching.
        if (Enemy == null)
        {
            while (elapsed < 0.14f)
            {
                // Elapsed time only advances while time runs, so a time stop freezes the impact
                // animation wait as well.
                if (!ts.stopped)
                {
                    elapsed += Time.deltaTime;
                }
                yield return null;
            }

            Destroy(this.gameObject);
        }
        else {
            isActive = false;
            while (elapsed < 0.14f)
            {
                if (!ts.stopped)
                {
                    elapsed += Time.deltaTime;
                }
                yield return null;
            }
            // The shot is hidden and reattached at FirstPoint. Its collider stays off until the
            // next Fire.
            sr.enabled = false;
            transform.parent = Enemy.transform;
            transform.localPosition = FirstPoint;
        }
    }
}
