/*
 * Walking enemy that patrols left and right, turns on a timer or on contact, flinches when hit and
 * freezes in place during a time stop. Update runs each frame: outside a stop it handles death,
 * restores solid physics, moves while on screen (or off screen with nonVisibleAct), counts flinch
 * frames and advances RunTime. During a stop it zeroes velocity, freezes position and makes the
 * collider a trigger. Collision and trigger callbacks set isOn, deal contact damage to PlayerHP
 * and take HP on Weapon hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Sample : MonoBehaviour
{
    [Header("HP")]
    public int EnemyHP; //HP

    [Header("攻撃力")]
    public int Damage;  //ダメージ

    [Header("移動速度")]
    public float RunSpeed; //移動速度

    [Header("折り返すまでの時間")]
    public float MaxRunTime; //何秒間歩いたら折り返すか

    [Header("スコア")]
    public int Score;      //スコア

    [Header("重力")]
    public float gravity;  //重力

    [Header("画面外行動する")]
    public bool nonVisibleAct; //画面外に出ても行動し続けるかどうか


    [SerializeField]
    AudioClip AttackSE;

    [SerializeField]
    AudioClip DamageSE;

    [SerializeField]
    AudioClip DestroySE;

    private SpriteRenderer sr;         //Sprite Renderer
    private Rigidbody2D rb;            //Rigibody 2D
    private Timeisstoped ts;           //Time is stoped
    private Player player;             //Player Scirpt
    private PlayerHP player_HP;        //Player HP
    private Collider2D col;            //Collider2D
    /// <summary>
    /// Copied once in Start, so later changes to the player's attack_power do not affect this
    /// enemy.
    /// </summary>
    private int player_attack_power;   //プレイヤーの攻撃力の取得用

    [Header("被ダメージ時ひるむ")]
    public bool canStopAct;
    [Header("ひるみ継続フレーム数")]
    public int StopActFrame;
    [Header("ひるみ後反転")]
    public bool ReverseAct;


    private int FlinchFrame;        //ひるんだ時のフレーム保管用
    private bool isFlinched;        //ひるみ状態

    private float RunTime;          //歩き続けてだ時間
    private bool isRight;           //右向いてるか
    private bool isOn;              //ぶつかった瞬間
    private int xVector;            //右向いてる時の向きの設定

    // Start is called before the first frame update
    void Start()
    {
        //コンポーネント取得
        player = GameObject.Find("player_stand").GetComponent<Player>();
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find("player_stand").GetComponent<PlayerHP>();
        player_attack_power = player.attack_power;

        //初期化
        FlinchFrame = StopActFrame;
        RunTime = 0;

        isFlinched = false;
        isOn = false;
        // isRight starts false, so the first MoveUpdate sets xVector to -1 and walks left; the
        // initial xVector of 1 is overwritten there.
        isRight = false;
        xVector = 1;


    }

    // Update is called once per frame
    void Update()
    {

        if (!ts.stopped)　//タイムストップが起動してない時
        {
            //EnemyのHPが0以下の時
            if (EnemyHP <= 0)
            {
                //当たり判定無効化
                col.enabled = false;
                //オブジェクト削除
                Destroy(gameObject, 0.1f);
            }

            col.isTrigger = false;  //通常の当たり判定を取る

            rb.constraints = RigidbodyConstraints2D.None;
            // This assignment replaces the position freezes set during a stop, leaving only
            // rotation frozen so the body can move again.
            rb.constraints = RigidbodyConstraints2D.FreezeRotation; //引っかかり防止のためにエネミーの足の部分を回転固定

            if (sr.isVisible)   //画面に写ってる間だったら以下の処理を行う
            {
                MoveUpdate();       //Move関数を更新
                AttackUpdate();     //AttackTackle関数を更新
            }
            else if (!sr.isVisible)
            {
                if (!nonVisibleAct)
                {
                    // The body sleeps here, but RunTime still grows below, so the enemy may turn
                    // at once when it reappears.
                    rb.Sleep();
                }
                else if (nonVisibleAct)
                {
                    MoveUpdate();
                }
            }

            Flinch_Frame_Management();       //ひるみ状態の管理

            RunTime += Time.deltaTime;       //歩き続けた時間を更新
        }
        else if (ts.stopped)   //タイムストップが起動した時
        {
            rb.velocity = new Vector3(0.0f, 0.0f, 0.0f);                //止まる
            rb.constraints = RigidbodyConstraints2D.FreezePositionX |
                RigidbodyConstraints2D.FreezePositionY |
                RigidbodyConstraints2D.FreezeRotation;

            col.isTrigger = true;  //ボタン用に通常の当たり判定を解除

        }

    }

    private void Enemy_Tackle()
    {
        player_HP.Damage(Damage);
        
    }

    private void MoveUpdate()
    {
        // Turns once MaxRunTime seconds of walking have passed or a contact set isOn; Move_Reverse
        // clears both.
        if ((RunTime >= MaxRunTime) || isOn)
        {
            Move_Reverse();
        }
        if (!isFlinched)
        {

            if (isRight)
            {
                xVector = 1;
                transform.localScale = new Vector3(xVector, 1f, 1f);
            }

            else if (!isRight)
            {
                xVector = -1;
                transform.localScale = new Vector3(xVector, 1f, 1f);
            }
        }else if (isFlinched)
        {

            // A flinched enemy keeps its facing and scale and only stops horizontally; the
            // downward speed still applies.
            xVector = 0;
        }

        // Velocity is set directly each call, so gravity acts as a constant falling speed, not an
        // acceleration: RunSpeed 3, gravity 5, facing right gives (3, -5).
        rb.velocity = new Vector2(RunSpeed * xVector, - gravity);


    }
    /// <summary>
    /// 反転移動をする関数。
    /// </summary>
    private void Move_Reverse()
    {

        isRight = !isRight;     //向きを反転

        RunTime = 0;            //歩き続けてた時間の初期化
        isOn = false;           //接触判定を初期化

    }


    private void AttackUpdate()
    {
        
    }


    //被ダメ関連
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && !ts.stopped)
        {
            player_HP.Damage(Damage);
            // isOn is set and then cleared at once by Move_Reverse, so touching the player causes
            // exactly this one turn; Stay only repeats the damage.
            isOn = true;
            Move_Reverse();
        }

    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && !ts.stopped)
        {
            player_HP.Damage(Damage);
        }

    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            isOn = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Ground")    //Groundに当たったの反転移動
        {
            // Ground only flags isOn; the turn happens in the next MoveUpdate.
            isOn = true;
        }

        if (collider.tag == "Weapon")   //攻撃に当たった場合
        {
            if (EnemyHP > 0)
            {
                // HP drops by the cached player power: HP 5 with power 2 goes 3, 1, -1, and the
                // next Update with time running destroys the enemy.
                EnemyHP -= player_attack_power;    //Hpを攻撃力分減らして
                StartCoroutine(DamageEffect());    //当たったことを知らせるためダメージを受けた時の点滅関数を実行
                Flinch();                   //ひるみ状態を取る
            }



            // Recharge is added for every Weapon hit outside a stop, even once HP is already at 0.
            if (!ts.stopped)　                              //タイムストップがかかってない時
            {
                ts.StopTime = ts.StopTime + ts.Recharge;    //タイムストップができるように加算
            }

        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
     
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        // Any collider leaving clears isOn, Ground or not.
        isOn = false;
    }

    private void Flinch()
    {
        if (canStopAct)
        {
            // Each hit starts a full flinch, also during one.
            isFlinched = true;       //ひるみ状態に
            FlinchFrame = StopActFrame;
        }

    }

    private void Flinch_Frame_Management()
    {
        if (isFlinched)
        {
            // Counts Update frames, not seconds: StopActFrame 30 means 30 frames with time
            // running, and a value of 0 or less ends the flinch on the first count.
            FlinchFrame--;

            if (FlinchFrame <= 0)
            {
                isFlinched = false;
                FlinchFrame = StopActFrame;
                if (ReverseAct)
                {
                    // With ReverseAct the enemy turns and restarts its walking timer right after
                    // recovering.
                    Move_Reverse();
                }
            }
        }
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
            // Only a surviving enemy gets its white colour back; one at 0 HP stays red until
            // destroyed.
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1);
        }
    }
}
