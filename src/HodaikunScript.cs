/*
 * Stationary turret that lobs a child HodaiFire shot and trades damage with the player, paused
 * along with its Animator by the shared Timeisstoped flag. Start caches PlayerHP, the Timeisstoped
 * on MasterObject and the HodaiFireScript on the child named HodaiFire, and starts the Animator at
 * speed 0. Update handles death and makes the collider a trigger during a stop; only while on
 * screen with time running does it call AttackUpdate and play the animation. Weapon hits cost one
 * HP and, outside a stop, add Recharge to StopTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HodaikunScript : MonoBehaviour
{
    public int EnemyHP;
    public int Damage;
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
    private bool Saisho = true;
    private Animator anim;

    public float WaitTime;
    [SerializeField]
    private float huga;
    public float ShotVectorX;
    public float ShotVectorY;
    private GameObject HodaiFire;
    private HodaiFireScript hfs;

  

    // Start is called before the first frame update
    void Start()
    {
        //Playerオブジェクトにつけられたスクリプトを取得
        this.Player = GameObject.FindWithTag("Player");
        PsHP = Player.GetComponent<PlayerHP>();

        rb = GetComponent<Rigidbody2D>();

        //後々編集しやすいように便宜上タグ付けした空のオブジェクトにアタッチ
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();

        sr = GetComponent<SpriteRenderer>();

        anim = GetComponent<Animator>();

        BoxCollider = GetComponent<BoxCollider2D>();

        // The Animator starts paused; Update sets speed 1 only once the sprite is visible with
        // time running.
        anim.speed = 0;

        mpb = new MaterialPropertyBlock();

        

        HodaiFire = transform.Find("HodaiFire").gameObject;
        hfs = HodaiFire.GetComponent<HodaiFireScript>();

    }

    // Update is called once per frame
    void Update()
    {
        //HPが無くなったらオブジェクトを破壊する
        if (EnemyHP <= 0 && !ts.stopped)
        {
            // The collider goes off and the turret is destroyed after 0.1 s; a reattached
            // HodaiFire child goes with it, while a shot that is out is later destroyed by its own
            // ShotStop.
            GetComponent<Collider2D>().enabled = false;
            Destroy(this.gameObject, 0.1f);
        }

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
            if (!ts.stopped)
            {
                AttackUpdate();
                MoveUpdate();
                // The 0.1 thresholds change the speed only when it holds the other value, so it is
                // not reassigned every frame.
                if (anim.speed < 0.1)
                {
                    anim.speed = 1;
                }
            }
            else
            {
                if (anim.speed > 0.1)
                {
                    anim.speed = 0;
                }
            }

        }
        else
        {
            // Off screen the animation pauses and AttackUpdate is not called, so huga does not
            // grow there.
            if (anim.speed > 0.1)
            {
                anim.speed = 0;
            }

        }

    }

    private void OnTriggerEnter2D(Collider2D col)
    {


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


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }

        if (collision.gameObject.tag == "Weapon" && (EnemyHP > 0))
        {
            EnemyHP--;
            StartCoroutine(DamageEffect());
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
        // Fires every WaitTime seconds, but only once the last shot is back under the turret:
        // ShotStop reattaches it after its impact wait.
        huga += Time.deltaTime;
        if(huga >= WaitTime && HodaiFire.transform.parent == transform)
        {

            hfs.Fire();
            // X is mirrored by facing: ShotVectorX 4, ShotVectorY 6 and localScale.x -1 give (-4,
            // 6), which GVector then bends.
            hfs.rb.velocity = new Vector2(ShotVectorX * transform.localScale.x, ShotVectorY);
            GetComponent<AudioSource>().PlayOneShot(AttackSE);

            // huga resets only on firing, so time that passed while the shot was out counts toward
            // the next one; after a long flight the turret can fire again as soon as the shot
            // returns.
            huga = 0;
        }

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
            // Only a surviving turret turns white again.
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1);
        }
    }

    
}
