/*
 * A walking enemy that paces back and forth, throws a weapon at set intervals while on screen,
 * hurts the player on contact and takes hits from player weapons. Update checks the shared
 * Timeisstoped component first. While time is stopped it zeroes velocity, freezes position, turns
 * the collider into a trigger and pauses the animator. Otherwise it undoes those settings and runs
 * MoveUpdate and AttackUpdate. Move_Reverse is the single turning point, reached from the run
 * timer, the isOn flag, player contact and the end of a flinch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bone_Enemy : MonoBehaviour
{
    [SerializeField, Header("HP")]
    public int EnemyHP;

    [SerializeField, Header("攻撃力")]
    public int Damage;

    [SerializeField, Header("移動速度")]
    public float RunSpeed;

    /// <summary>
    /// Compared with RunTime, which gains deltaTime on each frame that time is not stopped, so a
    /// turn comes about every MaxRunTime seconds of running time.
    /// </summary>
    [SerializeField, Header("折り返すまでの時間")]
    public float MaxRunTime;

    [SerializeField, Header("スコア")]
    public int Score;

    /// <summary>
    /// Used as a constant downward speed rather than an acceleration, because MoveUpdate overwrites
    /// velocity.y with -gravity on each call.
    /// </summary>
    [SerializeField, Header("重力")]
    public float gravity;

    [SerializeField, Header("画面外行動する")]
    public bool nonVisibleAct;

    [SerializeField, Header("攻撃の間隔")]
    public float Wait;

    [SerializeField, Header("被ダメージ時ひるむ")]
    public bool canStopAct;

    /// <summary>
    /// Counted in Update calls, not seconds: 30 lasts half a second at 60 fps, and the count pauses
    /// while time is stopped.
    /// </summary>
    [SerializeField, Header("ひるみ継続フレーム数")]
    public int StopActFrame;

    [SerializeField, Header("ひるみ後反転")]
    public bool ReverseAct;

    [SerializeField]
    private AudioClip attackSE;

    [SerializeField]
    private AudioClip DamageSE;
    [SerializeField] private AudioClip DestroySE;
    public GameObject Weapon;
    private SpriteRenderer sr;
    private Rigidbody2D rb;
    private Timeisstoped ts;
    private Player player;
    private PlayerHP player_HP;
    private Collider2D col;
    /// <summary>
    /// Read once in Start, so later changes to the player's attack_power do not reach this enemy.
    /// </summary>
    private int player_attack_power;
    private int FlinchFrame;
    private bool isFlinched;
    private float RunTime;
    private bool isRight;
    private int xVector;
    private float AttackWait;
    /// <summary>
    /// Set by ground triggers and player contact; MoveUpdate consumes it through Move_Reverse,
    /// which clears it.
    /// </summary>
    private bool isOn;

    // Start is called before the first frame update
    void Start()
    {
        // The scene must hold objects named player_stand and MasterObject, or these lookups throw
        // before any field is set.
        player = GameObject.Find("player_stand").GetComponent<Player>();
        sr = gameObject.GetComponent<SpriteRenderer>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        col = gameObject.GetComponent<BoxCollider2D>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find("player_stand").GetComponent<PlayerHP>();
        player_attack_power = player.attack_power;
        FlinchFrame = StopActFrame;
        RunTime = 0;
        isFlinched = false;
        isOn = false;
        isRight = false;
        // isRight starts false, so the first MoveUpdate sets xVector to -1 and the enemy walks
        // left despite this initial 1.
        xVector = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if(!ts.stopped)
        {
            if (EnemyHP <= 0)
            {
                // The collider goes off so that no contact damage or further hits land during the
                // 0.1 second before removal.
                Destroy(gameObject, 0.1f);//死ぬ
                col.enabled = false;//当たり判定OFF
            }
            // These four settings are reapplied on every running frame to undo what the stopped
            // branch sets.
            col.isTrigger = false;
            GetComponent<Animator>().speed = 1.0f;
            rb.constraints = RigidbodyConstraints2D.None;
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            // Attacks happen only while the sprite is visible; nonVisibleAct adds movement off
            // screen but never throwing.
            if (sr.isVisible)
            {
                MoveUpdate();
                AttackUpdate();
            }
            else if (!sr.isVisible)
            {
                if (!nonVisibleAct)//画面外に出たら動かなくなる
                {
                    rb.Sleep();
                }
                else if (nonVisibleAct)
                {
                    MoveUpdate();
                }
            }
            Flinch_Frame_Management();
            // RunTime keeps growing while a hidden enemy sleeps, so one returning to view after
            // MaxRunTime turns on its first MoveUpdate.
            RunTime += Time.deltaTime;
        }
        else if(ts.stopped)
        {
            rb.velocity = new Vector3(0, 0, 0);
            rb.constraints = RigidbodyConstraints2D.FreezeRotation|RigidbodyConstraints2D.FreezePositionY| RigidbodyConstraints2D.FreezePositionX;
            // As a trigger the body raises no collision callbacks, so contact damage stops while
            // time is stopped; weapon triggers still lower EnemyHP.
            col.isTrigger = true;
            GetComponent<Animator>().speed = 0.0f;
        }
    }

    private void Enemy_Tackle()//2022/2/3 プレイヤーに接触でダメージを与える
    {
        player_HP.Damage(Damage);
    }

    private void MoveUpdate()
    {
        // The turn is applied before the direction is chosen, so the new facing takes effect in
        // the same frame.
        if (RunTime >= MaxRunTime || isOn)
        {
            Move_Reverse();
        }

        if (!isFlinched)
        {
            if (isRight)
            {
                xVector = 1;
                gameObject.transform.localScale = new Vector3(xVector, 1, 1);
            }
            else if (!isRight)
            {
                xVector = -1;
                gameObject.transform.localScale = new Vector3(xVector, 1, 1);
            }
        }
        else if (isFlinched)
        {
            // A flinched enemy stops horizontally but still falls at -gravity, and its scale is
            // left as it was, so it keeps facing the same way.
            xVector = 0;
        }

        // Example: RunSpeed 40, gravity 50, facing left gives velocity (-40, -50).
        rb.velocity = new Vector2(RunSpeed * xVector, -gravity);
    }

    private void Move_Reverse()
    {
        isRight = !isRight;
        RunTime = 0;
        isOn = false;
    }
    private void AttackUpdate()
    {
        AttackWait += Time.deltaTime;
        if (AttackWait >= Wait)
        {
            GetComponent<Animator>().Play("Base Layer.throw");
            // The weapon appears 30 units above the enemy's origin in world space.
            Instantiate(Weapon, new Vector3(this.transform.position.x, this.transform.position.y + 30, 0), Quaternion.identity);
            GetComponent<AudioSource>().PlayOneShot(attackSE);
            AttackWait = 0;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag=="Player" && !ts.stopped)
        {

              player_HP.Damage(Damage);
              // Move_Reverse clears isOn straight away, so this contact causes exactly one turn,
              // not a second one on the next MoveUpdate.
              isOn = true;
              Move_Reverse();

        }
    }

    private void OnCollisionStay2D(Collision2D collision)//2022/2/3 接触継続でプレイヤーに与えるダメージ
    {
        if(collision.gameObject.tag=="Player" && !ts.stopped)
        {
  
              // Damage is applied on every physics step that the contact lasts, on top of the hit
              // from OnCollisionEnter2D.
              player_HP.Damage(Damage);
           
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag=="Ground")
        {
            isOn = true;
        }
        if(collider.tag=="Weapon")
        {
            // HP drops only while it is positive: with HP 3 and attack power 2 it goes 3, 1, -1,
            // and later hits only add recharge.
            if(EnemyHP>0)
            {
                EnemyHP -= player_attack_power;
                StartCoroutine(DamageEffect());
                Flinch();
            }
            if(ts.stopped==false)
            ts.StopTime += ts.Recharge;
        }
    }
    private void OnTriggerStay2D(Collider2D collider)
    {
        
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        
    }

    private void Flinch()//2022/2/2追記　ひるみ方の編集可能性を広げた。
    {
        if (canStopAct)
        {
            // Each hit starts a full flinch, also during one.
            isFlinched = true;
            FlinchFrame = StopActFrame;
        }
    }

    private void Flinch_Frame_Management()
    {
        if (isFlinched)
        {
            // With StopActFrame 3 a hit sets the count to 3, and the flinch ends on the third
            // running frame as the count goes 2, 1, 0.
            FlinchFrame--;
            if (FlinchFrame <= 0)
            {
                isFlinched = false;
                FlinchFrame = StopActFrame;
                if (ReverseAct)
                {
                    Move_Reverse();
                }
            }
        }
    }
    private IEnumerator DamageEffect()
    {
        // The sprite turns half-transparent red for 0.1 scaled seconds; if HP ran out meanwhile,
        // the red stays until Destroy removes the object.
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 0.0f, 0.0f, 0.5f);//赤色
        GetComponent<AudioSource>().PlayOneShot(DamageSE);
        yield return new WaitForSeconds(0.1f);
        if (EnemyHP > 0)
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);//初期化
    }
}
