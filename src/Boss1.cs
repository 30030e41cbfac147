/*
 * Runs a boss that moves on a sum of two waves, fires bullets on a timer and loses one HP per
 * weapon hit. At zero HP it plays its death and loads the Result scene. Update does nothing while
 * Boss1_starter's BossEnter is set or time is stopped. Each hit also updates the BossHPbar slider
 * and, outside a time stop, adds ts.Recharge to ts.StopTime. At 3 HP or less it fires three
 * bullets per volley and waits less between volleys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss1 : MonoBehaviour
{
    [Header("この敵のHP")]
    public int EnemyHP;
    [Header("接触時に自機に与えるダメージ")]
    public int Damage;
    [Header("素点")]
    public int Score;

    private Boss1_starter bs;
    [SerializeField]
    private float ExitSpeed;
    [SerializeField]
    private float posY;

    [SerializeField]
    private AudioClip AttackSE;
    [SerializeField]
    private AudioClip DamageSE;
    [SerializeField]
    private AudioClip DestroySE;

    //外部から触るとこ
    private GameObject Player;
    private PlayerHP PsHP;
    private Rigidbody2D rb;
    private Timeisstoped ts;
    private SpriteRenderer sr;

    [SerializeField]
    private float AttackWait;
    [SerializeField]
    private GameObject Tama;
    private float time;
    private float theta;

    private bool oko;

    [SerializeField]
    private float Tate;
    [SerializeField]
    private float Ratio;
    [SerializeField]
    private float Period;
    [SerializeField]
    private float Keisu;
    [SerializeField]
    private float Bure;

    private bool Saisho = true;

    private float minSpeed;
    private float maxSpeed;
    private float Omega;
    private float moveTime;

    void Start()
    {
        Player = GameObject.FindWithTag("Player");
        PsHP = Player.GetComponent<PlayerHP>();
        rb = GetComponent<Rigidbody2D>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        sr = GetComponent<SpriteRenderer>();

        // Angular rate of the movement waves: a Period of 4 seconds gives an Omega of about 1.571
        // radians per second.
        Omega = 2f * Mathf.PI / Period;
        // The vertical speed amplitude is Tate times Omega, so the boss swings Tate units up and
        // down from its centre. The horizontal amplitude is Ratio times that, with its sign
        // flipped.
        minSpeed = Tate * Omega;
        maxSpeed = minSpeed * Ratio * -1f;

        bs = GameObject.FindWithTag("Bossarea").GetComponent<Boss1_starter>();
    }

    void Update()
    {
        if (bs.BossEnter == true)
        {
            return;
        }

        if (ts.stopped == true)
        {
            return;
        }

        // At zero HP attacking and moving stop and the clear sequence runs instead, once: this
        // Update turns itself off, and the sequence's coroutines run on.
        if (EnemyHP <= 0)
        {
            StartCoroutine(StageClearCR());
            enabled = false;
            return;
        }

        AttackUpdate();

        MoveUpdate();

        // Once set, oko is never cleared here, and it first takes effect from the next frame's
        // volley.
        if (EnemyHP <= 3)
        {
            oko = true;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            if (ts.stopped == false)
            {
                PsHP.Damage(Damage);
            }
        }

        // The EnemyHP > 0 test keeps the slider and the time recharge from changing after death.
        if (col.tag == "Weapon" && EnemyHP > 0)
        {
            StartCoroutine(DamageEffect());
            EnemyHP--;

            GameObject.Find("BossHPbar").GetComponent<Slider>().value = EnemyHP;
            if (!ts.stopped)
            {
                ts.StopTime += ts.Recharge;
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            if (ts.stopped == false)
            {
                PsHP.Damage(Damage);
            }
        }
    }

    void AttackUpdate()
    {
        time += Time.deltaTime;
        if (time >= AttackWait)
        {
            var shot = Instantiate(Tama, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
            shot.GetComponent<Tama>().theta = theta;
            // Parenting the shots to the boss lets BossExitCR remove them along with its other
            // children.
            shot.transform.parent = transform;
            time = 0.0f;

            if (oko == true)
            {
                var shotPlus = Instantiate(Tama, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
                var shotMinus = Instantiate(Tama, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
                shotPlus.GetComponent<Tama>().theta = theta + 120;
                shotMinus.GetComponent<Tama>().theta = theta - 120;
                shotPlus.transform.parent = transform;
                shotMinus.transform.parent = transform;

                // The timer restarts at a fifth of the wait, so angry volleys come every four
                // fifths of AttackWait: with AttackWait 1, the next volley fires after 0.8
                // seconds.
                time = AttackWait / 5f;
                GetComponent<AudioSource>().PlayOneShot(AttackSE);
                GetComponent<AudioSource>().PlayOneShot(AttackSE);
            }
            GetComponent<AudioSource>().PlayOneShot(AttackSE);

            // Each volley turns the aim by 10, so the stream rotates over time; in the angry state
            // the extra shots sit 120 either side of it.
            theta += 10;
        }
    }
    void FirstMove()
    {

    }

    void MoveUpdate()
    {
        moveTime += Time.deltaTime;

        // Velocity, not position, is set. Each axis is a main wave at Omega plus a wave of size
        // Bure at Keisu times that rate, so the path is an ellipse with a wobble.
        rb.velocity = new Vector2(maxSpeed * Mathf.Sin(Omega * moveTime) + Bure * Mathf.Sin(Omega * moveTime * Keisu), minSpeed * Mathf.Cos(Omega * moveTime) + Bure * Mathf.Cos(Omega * moveTime * Keisu));
    }

    IEnumerator StageClearCR()
    {
        // Resets the colour so the red hit flash cannot stay on the dying boss; DamageEffect skips
        // its own reset once HP is zero.
        sr.color = new Color(1f, 1f, 1f, 1f);

        Player p = Player.GetComponent<Player>();
        p.BossEnter = true;
        p.bossXpos = 0f;

        yield return StartCoroutine(BossExitCR());

        FadeManager.Instance.LoadScene("Result", 0.05f);
    }

    IEnumerator BossExitCR()
    {
        // Uses the starter's tm, so Boss1_starter must already have run its Start.
        bs.tm.Event = true;

        // Turning simulation off stops the body's movement and its triggers during the death
        // animation.
        rb.simulated = false;

        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }

        var objs = GameObject.FindGameObjectsWithTag("enemy");
        foreach (var obj in objs)
        {
            Destroy(obj);
        }
        GetComponent<Animator>().Play("Base Layer.boss1_death");

        yield return new WaitForSeconds(0.7f);
    }

    IEnumerator DamageEffect()
    {
        sr.color = new Color(1f, 0f, 0f, 0.5f);
        GetComponent<AudioSource>().PlayOneShot(DamageSE);
        yield return new WaitForSeconds(0.1f);

        // White is restored only while HP remains, so the killing hit's flash is left for
        // StageClearCR to clear.
        if (EnemyHP > 0)
        {
            sr.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
