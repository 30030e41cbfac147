/*
 * Floating enemy that bobs up and down on a sine wave, flinches when hit and freezes with its
 * animation during a time stop. FixedUpdate runs each physics step: outside a stop it handles
 * death, frees the body except for rotation, resumes the Animator and calls MoveUpdate while on
 * screen (or off screen with nonVisibleAct), then counts flinch steps and RunTime. During a stop
 * it zeroes velocity, freezes position and sets the Animator speed to 0. Trigger callbacks deal
 * contact damage to PlayerHP and take HP from Weapon hits unless muteki is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_book : MonoBehaviour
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

    [Header("攻撃の間隔")]     //Attack関数の攻撃声を出す感覚を秒数をここで入力して設定できる
    public float Wait;            //アタックを撃つまでの時間　次モーションに伴い機能停止

    [Header("被ダメージ時ひるむ")]
    public bool canStopAct;
    [Header("ひるみ継続フレーム数")]
    public int StopActFrame;
    [Header("ひるみ後反転")]
    public bool ReverseAct;

    private SpriteRenderer sr;         //Sprite Renderer
    private Rigidbody2D rb;            //Rigibody 2D
    private Timeisstoped ts;           //Time is stoped
    private Player player;             //Player Scirpt
    private PlayerHP player_HP;        //Player HP
    private Collider2D col;            //Collider2D
    private Animator anim;             //Animator
    private int player_attack_power;   //プレイヤーの攻撃力の取得用

    private int FlinchFrame;        //ひるんだ時のフレーム保管用
    private bool isFlinched;        //ひるみ状態

    private float RunTime;          //歩き続けてだ時間
    private bool isRight;           //右向いてるか

    private float moveTime;         //上下移動用の経過時間
    private bool muteki;            //無敵時間の有無
    private bool isOn;              //ぶつかったかどうか
    private int xVector;            //右向いてる時の向きの設定
    // Start is called before the first frame update
    void Start()
    {
        //コンポーネント取得
        player = GameObject.Find("player_stand").GetComponent<Player>();
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find("player_stand").GetComponent<PlayerHP>();
        player_attack_power = player.attack_power;

        //初期化
        FlinchFrame = StopActFrame;
        RunTime = 0;

        isFlinched = false;
        isOn = false;
        isRight = false;
        xVector = 1;

    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime is the fixed step and StopActFrame counts physics steps
    /// rather than rendered frames.
    /// </summary>
    private void FixedUpdate()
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

            rb.constraints = RigidbodyConstraints2D.None;
            // Replacing the constraints lifts the position freeze left by a stop.
            rb.constraints = RigidbodyConstraints2D.FreezeRotation; //引っかかり防止のためにエネミーの足の部分を回転固定

            // Resumes the Animator paused at speed 0 during a stop.
            anim.speed = 1;

            if (sr.isVisible)   //画面に写ってる間だったら以下の処理を行う
            {
                MoveUpdate();       //Move関数を更新
                AttackUpdate();     //AttackTackle関数を更新
            }
            else if (!sr.isVisible)
            {
                if (!nonVisibleAct)
                {
                    // Off screen without nonVisibleAct the body sleeps, yet moveTime holds and
                    // resumes the bob where it left off.
                    rb.Sleep();
                }
                else if (nonVisibleAct)
                {
                    MoveUpdate();
                }
            }

            Flinch_Frame_Management();       //ひるみ状態の管理

            RunTime += Time.deltaTime;     //歩き続けた時間を更新
        }
        else if (ts.stopped)   //タイムストップが起動した時
        {
            rb.velocity = new Vector3(0.0f, 0.0f, 0.0f);                //止まる
            rb.constraints = RigidbodyConstraints2D.FreezePositionX |
                RigidbodyConstraints2D.FreezePositionY |
                RigidbodyConstraints2D.FreezeRotation;

            anim.speed = 0;

        }

    }

    private void Enemy_Tackle()
    {
        player_HP.Damage(Damage);

    }

    private void MoveUpdate()
    {
        if (!ts.stopped)
        {
            // moveTime only advances outside a stop, so the bob keeps its phase instead of jumping
            // after a pause.
            moveTime += Time.deltaTime;
        }
        // Vertical speed is sin(2·moveTime)·RunSpeed, a full cycle every π seconds; e.g. RunSpeed 2
        // gives speeds between −2 and 2.
        float v = Mathf.Sin(moveTime * 2);
        // Horizontal velocity is always zero here, so facing and RunTime do not move the enemy;
        // RunSpeed only scales the bob.
        rb.velocity = new Vector2(0.0f, v * RunSpeed);
    }
    /// <summary>
    /// 反転移動をする関数。
    /// </summary>
    private void Move_Reverse()
    {

        isRight = !isRight;     //向きを反転
        RunTime = 0;            //歩き続けてた時間の初期化
    }

    private void AttackUpdate()
    {

    }



    //被ダメ関連
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Player" && !ts.stopped)
        {
            // Player contact deals Damage on entry and again on every Stay step while time runs.
            player_HP.Damage(Damage);
            isOn = true;
        }

        if (collider.tag == "Weapon")   //攻撃に当たった場合
        {
            // muteki is set only by Tenmetsu; while it is false every Weapon hit lands with no
            // check on HP, so HP can fall further below 0 before destruction.
            if (!muteki)
            {
                // HP 4 with player power 3 gives 1, then -2 on the next hit.
                EnemyHP -= player_attack_power;     //Hpを攻撃力分減らして
                Flinch();                   //ひるみ状態を取る
                StartCoroutine(DamageEffect());    //当たったことを知らせるためダメージを受けた時の点滅関数を実行

                if (!ts.stopped)　                              //タイムストップがかかってない時
                {
                    ts.StopTime = ts.StopTime + ts.Recharge;    //タイムストップができるように加算
                }
            }

        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Player" && !ts.stopped)
        {
            player_HP.Damage(Damage);
            isOn = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        // Any collider leaving clears isOn.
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
            FlinchFrame--;

            if (FlinchFrame <= 0)
            {
                isFlinched = false;
                // At the end of a flinch, x and y are kept and z is reset to 0.
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                FlinchFrame = StopActFrame;
                if (ReverseAct)
                {
                    // Flips isRight and restarts RunTime, which changes no velocity here, since
                    // MoveUpdate reads neither.
                    Move_Reverse();
                }
            }
        }
    }
    IEnumerator Tenmetsu()    //無敵時間中に点滅する
    {
        float Timer = 0;
        muteki = true;
        while (Timer <= 50.0f)
        {
            if (!ts.stopped)
            {

                float val = Mathf.Abs(Mathf.Sin(Time.time * 25));
                gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, val);
                Timer++;
            }
            yield return null;

        }
        muteki = false;

        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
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
            // A hit that leaves HP at 0 or below keeps the sprite red until the object is
            // destroyed.
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1);
        }
    }
}
