/*
 * A helper enemy in the boss area, led by Boss3_starter. It does nothing while that starter's
 * BossEnter is set or time is stopped. Otherwise it faces the player, fires Tama shots whose angle
 * steps 10 degrees each time, and teleports to random spots around the boss area. It removes
 * itself when its HP runs out or after 11.9 seconds of lifetime. Its coroutines only poll timers
 * that AttackUpdate advances, so they stall whenever Update skips AttackUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Copy : MonoBehaviour
{
    [SerializeField, Header("この敵のHP")]
    private int EnemyHP = 1;
    [Header("接触時に自機に与えるダメージ")]
    public int Damage;
    [Header("素点")]
    public int Score;
    /// <summary>
    /// Found by the Bossarea tag; its BossEnter gates Update and its position anchors every
    /// teleport.
    /// </summary>
    private Boss3_starter bs;    
    [SerializeField] private float ExitSpeed;
    [SerializeField] private float posY;
    private GameObject Player;
    private PlayerHP PsHP;
    private Rigidbody2D rb;
    private Timeisstoped ts;
    [SerializeField] private float Attack1Wait;
    [SerializeField] private float Attack2Wait;
    [SerializeField] private float Attack3Wait;
    [SerializeField] private GameObject Tama;
    [SerializeField] private GameObject Missile;
    [SerializeField] private GameObject Weapon;
    [SerializeField] private GameObject Me;
    [SerializeField] private Material mat;
    private float time;
    private float theta;
    [SerializeField] private float Attack0timer;
    [SerializeField] private float Attack1timer;
    [SerializeField] private float Attack2timer;
    [SerializeField] private float Attack3timer;
    private bool oko;
    private bool gekioko;
    private bool Attackplus;
    private float minSpeed;
    private float maxSpeed;
    private float Omega;
    private float lifeTime;
    private bool Saisho = true;
    private bool isRight;
    private Vector2 nowpos;

    void Start()
    {
        Player = GameObject.FindWithTag("Player");
        PsHP = Player.GetComponent<PlayerHP>();
        rb = GetComponent<Rigidbody2D>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        bs = GameObject.FindWithTag("Bossarea").GetComponent<Boss3_starter>();
        StartCoroutine(Attack2());
        StartCoroutine(Attack3());
        nowpos = transform.position;
        // With integer arguments Random.Range excludes the maximum, so the starting angle is a
        // whole number from 0 to 359.
        theta = Random.Range(0, 360);
        // These starting offsets stagger the attacks: with Attack2Wait 3 the first shot comes
        // after about 2 seconds, and the first teleport comes 0.3 seconds later than later cycles.
        Attack2timer = 1.0f;
        Attack3timer = -0.3f;

    }
    void Update()
    {
        if (!bs.BossEnter && !ts.stopped)
        {
            if (EnemyHP <= 0)
            {
                Destroy(gameObject);
            }
            else
            {
                AttackUpdate();
                MoveUpdate();
            }
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }
        if (col.tag == "Weapon")
        {
            // A hit during time stop does no damage. It moves the helper to a random spot around
            // the boss area and resets its lifetime counter.
            if (ts.stopped)
            {
                // The y offset here reaches 119, while Attack3's teleports stop at 99.
                transform.position = bs.gameObject.transform.position + new Vector3(Random.Range(-240, 240), Random.Range(-100, 120), 0);
                lifeTime = 0;
            }
            else
            {
                if (EnemyHP > 0)
                {
                    // Each weapon hit removes exactly 1 HP whatever the player's attack power, so
                    // the default of 1 dies to a single hit.
                    EnemyHP--;
                    if (ts.stopped == false)
                    {
                        ts.StopTime += ts.Recharge;
                    }
                }
            }
        }
    }
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }
    }
    void AttackUpdate()
    {
        if (!ts.stopped)
        {
            Attack2timer += Time.deltaTime;
            Attack3timer += Time.deltaTime;
            // After 11.9 seconds of running time in lifeTime the helper removes itself,
            // and a hit during time stop sets it back to zero.
            lifeTime += Time.deltaTime;
        }
        if (lifeTime >= 11.9f)
        {
            Destroy(gameObject);
        }
    }
    void MoveUpdate()
    {
        // flipX is true while the player is to the right, so the sprite faces the player on every
        // running frame.
        if (Player.transform.position.x - transform.position.x > 0)
        {
            GetComponent<SpriteRenderer>().flipX = true;
            isRight = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = false;
            isRight = false;
        }
    }
    IEnumerator Attack2()
    {
        // The wait ends only once the timer is strictly above Attack2Wait, and the timer is set
        // back to 0 after each shot.
        while (Attack2timer <= Attack2Wait) { yield return null; }
        GameObject firstShot = Instantiate(Tama, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity);
        // theta is never wrapped: a start of 350 gives shots at 350, 360, 370 and so on.
        firstShot.GetComponent<Tama>().theta = theta;
        Attack2timer = 0;
        theta += 10f;

        while (true)
        {
            while (Attack2timer <= Attack2Wait) { yield return null; }
            GameObject shot = Instantiate(Tama, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity);
            shot.GetComponent<Tama>().theta = theta;
            Attack2timer = 0;
            theta += 10f;
        }
    }
    IEnumerator Attack3()
    {
        // With Attack3Wait 2, the helper teleports when the timer passes 2.2 and the timer resets
        // at 2.5, so it moves about every 2.5 seconds of running time.
        while (Attack3timer <= Attack3Wait) { yield return null; }
        while (Attack3timer <= Attack3Wait + 0.2) { yield return null; }
        // The offset is an integer x from -240 to 239 and y from -100 to 99 around the boss area.
        transform.position = bs.gameObject.transform.position + new Vector3(Random.Range(-240, 240), Random.Range(-100, 100), 0);
        nowpos = transform.position;
        while (Attack3timer <= Attack3Wait + 0.5) { yield return null; }
        Attack3timer = 0;

        while (true)
        {
            while (Attack3timer <= Attack3Wait) { yield return null; }
            while (Attack3timer <= Attack3Wait + 0.2) { yield return null; }
            transform.position = bs.gameObject.transform.position + new Vector3(Random.Range(-240, 240), Random.Range(-100, 100), 0);
            nowpos = transform.position;
            while (Attack3timer <= Attack3Wait + 0.5) { yield return null; }
            Attack3timer = 0;
        }
    }
    IEnumerator Attack0()
    {
        StopCoroutine(Attack2());
        while (Attack0timer <= 0.01) { yield return null; }
        mat.SetFloat("_Threshold", 1f);
        if (Player.GetComponent<Player>().isRight == true)
        {
            transform.position = Player.transform.position + new Vector3(-30, 24, 0);
        }
        else
        {
            transform.position = Player.transform.position + new Vector3(30, 24, 0);
        }
        nowpos = transform.position;
        while (Attack0timer <= 0.4) { yield return null; }
        if (isRight == true)
        {
            GameObject Wpn = Instantiate(Weapon, new Vector3(this.transform.position.x + 24, this.transform.position.y - 10, -1), Quaternion.identity);
            Wpn.transform.parent = this.transform;
        }
        else
        {
            GameObject Wpn = Instantiate(Weapon, new Vector3(this.transform.position.x - 24, this.transform.position.y - 10, -1), Quaternion.identity);
            Wpn.transform.Rotate(0f, 0f, 180.0f);
            Wpn.transform.parent = this.transform;
        }
        mat.SetFloat("_Threshold", 0);
        StartCoroutine(Attack2());
    }
}
