/*
 * Enemy that patrols back and forth, fires a child Shot horizontally and trades damage with the
 * player, all paused by the shared Timeisstoped flag. Start caches the player's PlayerHP, the
 * Timeisstoped on MasterObject and the ShotScript on the child named Shot. Update handles death,
 * turns the box collider into a trigger during a time stop, and starts the self-restarting
 * FirstMove walk once the sprite is first seen. Weapon hits cost one HP and, outside a time stop,
 * add Recharge to StopTime.
 */
using System.Collections;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    [Header("この敵のHP")]
    public int EnemyHP;

    [Header("接触時に自機に与えるダメージ")]
    public int Damage;

    [Header("素点")]
    public int Score;

    [SerializeField]
    AudioClip AttackSE;

    [SerializeField]
    AudioClip DamageSE;

    [SerializeField]
    AudioClip DestroySE;

    private GameObject Player;
    private PlayerHP PsHP;
    private Rigidbody2D rb;
    private Timeisstoped ts;
    private SpriteRenderer sr;
    private Collider2D BoxCollider;
    private MaterialPropertyBlock mpb;
    /// <summary>
    /// True until the sprite is first visible; clearing it ensures FirstMove is started only once.
    /// </summary>
    private bool Saisho = true;
    private bool isRight = true;

    [Header("攻撃の間隔")]
    public float AttackWait;
    [Header("弾の速さ")]
    public float ShotSpeed;
    [SerializeField]
    private float huga;
    private GameObject Shot;
    private ShotScript ss;


    [Header("折り返すまでの時間")]
    public float RunTime;
    [Header("移動速度")]
    public float RunSpeed;
    [SerializeField]
    private float hoge;

    void Start()
    {
        //Playerオブジェクトにつけられたスクリプトを取得
        this.Player = GameObject.FindWithTag("Player");
        PsHP = Player.GetComponent<PlayerHP>();

        rb = GetComponent<Rigidbody2D>();

        //後々編集しやすいように便宜上タグ付けした空のオブジェクトにアタッチ
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();

        sr = GetComponent<SpriteRenderer>();

        BoxCollider = GetComponent<BoxCollider2D>();

        mpb = new MaterialPropertyBlock();


        Shot = transform.Find("Shot").gameObject;
        ss = Shot.GetComponent<ShotScript>();

    }

    // Update is called once per frame
    void Update()
    {
        //HPが無くなったらオブジェクトを破壊する
        if (EnemyHP <= 0 && !ts.stopped)
        {
            // The collider is switched off first, so no further hits or contact damage register
            // during the 0.1 s before destruction.
            GetComponent<Collider2D>().enabled = false;
            Destroy(this.gameObject, 0.1f);
        }

        // Solid collider in normal time, trigger during a stop, so a frozen enemy no longer blocks
        // bodies; the contact callbacks skip damage while stopped.
        if (!ts.stopped)
        {
            if (BoxCollider.isTrigger)
            {
                BoxCollider.isTrigger = false;
            }
        }
        else
        {
            if (!BoxCollider.isTrigger)
            {
                BoxCollider.isTrigger = true;
            }
        }


        //カメラに写ってたら
        if (sr.isVisible)
        {
            if (!Saisho && !ts.stopped)
            {
                AttackUpdate();
                MoveUpdate();
            }
            else if(Saisho && !ts.stopped)
            {
                // FirstMove restarts itself at the end of each leg, so this single start keeps the
                // patrol running for the object's life.
                StartCoroutine(FirstMove());
                Saisho = false;
            }
            

        }else if (!Saisho && !ts.stopped)
        {
            MoveUpdate();
        }
        
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {


        if (col.tag == "Player" && !ts.stopped)
        {
            // Damage is applied on entry and again on each Stay step while the player keeps
            // touching.
            PsHP.Damage(Damage);
        }

        if (col.tag == "Weapon" && (EnemyHP > 0))
        {
            // Each Weapon hit removes exactly 1 HP; hits at 0 HP are ignored.
            EnemyHP--;
            StartCoroutine(DamageEffect());
            if (!ts.stopped)
            {
                ts.StopTime = ts.StopTime + ts.Recharge;
            }
        }

    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }

        if(collision.gameObject.tag == "Weapon" && (EnemyHP > 0))
        {
            StartCoroutine(DamageEffect());
            EnemyHP--;
            ts.StopTime = ts.StopTime + ts.Recharge;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }

    }


    private void AttackUpdate()
    {
        if (!ss.isActive)
        {
            // huga only grows while the shot is inactive and resets on firing, so with AttackWait
            // 2 the next shot leaves 2 s of visible, unstopped time after the previous one became
            // inactive.
            huga += Time.deltaTime;
            if(huga >= AttackWait)
            {

                ss.Fire();
                // isRight tracks the facing flipped in FirstMove; it starts true, so the first
                // shots go toward +x.
                if (isRight)
                {
                    ss.rb.velocity = new Vector3(ShotSpeed, 0, 0);
                }
                else
                {
                    ss.rb.velocity = new Vector3(ShotSpeed * -1, 0, 0);
                }
                GetComponent<AudioSource>().PlayOneShot(AttackSE);
                

                huga = 0;
            }
        }

    }

    IEnumerator FirstMove()
    {

        while (hoge < RunTime)
        {
            if (!ts.stopped)
            {
                // Moves RunSpeed units per second along the facing, since localScale.x is 1 or -1;
                // RunSpeed 2 with RunTime 3 covers about 6 units before turning. hoge only
                // advances outside stops, so a stop lengthens the leg.
                transform.Translate(transform.localScale.x * RunSpeed * Time.deltaTime, 0, 0);
                hoge += Time.deltaTime;
            }
            
            yield return null;
        }
        gameObject.transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
        isRight = !isRight;
        hoge = 0;
        // Each leg starts the next as a new coroutine, then this one ends.
        StartCoroutine(FirstMove());

    }

    void MoveUpdate()
    {
        
    }

    IEnumerator DamageEffect()
    {
        //色を赤に変更、ダメージ音を鳴らす
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 0f, 0f, 0.5f);
        GetComponent<AudioSource>().PlayOneShot(DamageSE);

        //0.1秒待つ
        yield return new WaitForSeconds(0.1f);
        //元の色に戻す
        if (EnemyHP > 0)
        {
            // A hit that drops HP to 0 leaves the sprite red until the object is destroyed.
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1);
        }
    }

    
}
