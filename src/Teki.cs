/*
 * Runs an enemy that periodically stretches along its y scale while on screen, damages the player
 * on collision contact, and removes itself once EnemyHP is 0 or below. During a time stop its
 * velocity is zeroed, all constraints are frozen and its collider becomes a trigger. Each running
 * frame, the collider and constraints are set back. The Nyoki coroutine does the stretching and
 * pauses its growth during stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Teki : MonoBehaviour
{

    [Header("HP")]
    public int EnemyHP;
    [Header("攻撃力")]
    public int Damage;
    [Header("移動速度")]
    public float RunSpeed;
    [Header("折り返すまでの時間")]
    public float MaxRunTime;
    [Header("スコア")]
    public int Score;
    [Header("重力")]
    public float gravity;
    [Header("画面外行動する")]
    public bool nonVisibleAct;
    [Header("攻撃の間隔")]
    public float AttackWait;
    [Header("伸びる限界（スケール）")]
    public float StrechY;
    [Header("伸びる速さ")]
    public float StrechSpeed;
    [Header("伸びきってから縮むまでの時間")]
    public float StrechWait;
    [Header("被ダメージ時ひるむ")]
    public bool canStopAct;
    [Header("ひるみ継続フレーム数")]
    public int StopActFrame;
    [Header("ひるみ後反転")]
    public bool ReverseAct;

    SpriteRenderer sr;  //SpriteRenderer型の変数sr
    Rigidbody2D rb;     //Rigidbody2D型の変数rb
    Timeisstoped ts;    //Timeisstoped型の変数ts
    Player player;   //Player型の変数player
    PlayerHP player_HP; //PlayerHP型の変数player
    Collider2D col;

    int player_attack_power; // int型の変数player_attack_power

    int FlinchFrame;    //int型の変数FlinchFrame 
    bool isFlinched;    //bool型の変数isFlinched 
    float RunTime;      //float型の変数RunTime 
    bool isRight;       //bool型の変数isRight
    int xVector;        //int型の変数xVector
    float AttackTimer;  //float型の変数AttackTimer
    bool isAtacking;    //bool型の変数isAtacking
    float FirstY;       //float型の変数FirstY
    bool isOn; //bool型の変数isON

    bool reverse; //bool型の変数reverse  //伸縮方向

    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();		//FindWithTagを使って,プレイヤーのコンポーネントを取得
        sr = GetComponent<SpriteRenderer>();        //敵のスプライトレンダラーを取得
        rb = GetComponent<Rigidbody2D>();           //敵のrigidbody2Dコンポーネントを取得
        col = GetComponent<PolygonCollider2D>();    //敵のPolygonCollider2Dを取得
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();  //オブジェクトMasterObjectのTimeisstopedコンポーネントを取得
        player_HP = GameObject.FindWithTag("Player").GetComponent<PlayerHP>();  //プレイヤーのPlayerHPコンポーネントを取得
        // The attack power is copied once at Start, so later changes on Player are not seen.
        player_attack_power = player.attack_power;
        FlinchFrame = StopActFrame; //ひるみ時間を設定
        RunTime = 0;    //初期化
        isFlinched = false;
        isOn = false;
        isRight = false;
        xVector = 1;
        // FirstY is the rest scale that shrinking returns to.
        FirstY = transform.localScale.y;    //伸縮:初期状態を記録

        // A negative starting y scale stretches further negative, so the target and speed are
        // negated. For example, FirstY -1, StrechY 3 and StrechSpeed 2 become a target of -3 at -2
        // per second.
        if (transform.localScale.y < 0)    //初期サイズが負:逆方向
        {
            reverse = true;
            StrechY = -StrechY;     //伸縮:目標値を反転
            StrechSpeed = -StrechSpeed; //伸縮:伸縮速度
        }


    }



    void Update()
    {



        if (ts.stopped == false)  //停止していないとき
        {
            if (EnemyHP <= 0)   //敵のHPが0以下のとき
            {
                // Destroy takes effect at the end of the frame, so the rest of this Update still
                // runs once.
                Destroy(this.gameObject);   //敵のオブジェクトを削除
            }

            // Each running frame makes the collider solid again, undoing the trigger set during a
            // stop.
            col.isTrigger = false;  //敵の当たり判定をfalseに
            // The freeze of a stop ends when time runs; rotation stays locked.
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;

            // Only an on-screen enemy attacks, so the attack timer does not advance off screen.
            if (sr.isVisible)   //画面内のとき
            {
                MoveUpdate();
                AttackUpdate();
            }
            else if (!sr.isVisible)   //画面外のとき
            {
                if (nonVisibleAct == false)   //画面外で行動しない
                {
                    // The body is put to sleep again every frame it stays off screen, and
                    // nonVisibleAct is read each frame.
                    rb.Sleep(); //Rigidbody行動を止める
                }
                else if (nonVisibleAct == true)     //画面外で行動する
                {
                    MoveUpdate();
                }
            }


            Flinch_Frame_Management();  //ひるみフレーム管理
            RunTime += Time.deltaTime;  //RunTimeを増やしていく
        }
        else if (ts.stopped == true)  //停止しているとき
        {
            rb.velocity = new Vector3(0, 0, 0); //敵の速度を止める
            rb.constraints = RigidbodyConstraints2D.FreezeAll;   //敵の座標と回転を固定
            // As a trigger, the frozen enemy neither blocks nor damages through collisions; its
            // trigger callbacks update isOn instead.
            col.isTrigger = true;   //敵のトリガーをtrueに
        }

    }

    void Enemy_Tackle() //敵の攻撃
    {
        player_HP.Damage(Damage);   //自機がダメージを受ける
    }

    void MoveUpdate()   //敵の移動
    {
    }

    void Move_Reverse() //敵の反転
    {
    }

    void AttackUpdate() //拡大や縮小
    {
        // The timer only counts while no stretch is running. Nyoki sets isAtacking and resets the
        // timer before its first yield, so a single coroutine starts each time AttackWait is
        // reached.
        if (isAtacking == false)
        {
            AttackTimer += Time.deltaTime;
            if (AttackTimer >= AttackWait)
            {
                StartCoroutine(Nyoki());    //敵を伸ばす
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && ts.stopped == false)  //プレイヤーと当たった&&停止していないとき　
        {
            // Damage is gated by PlayerHP's invulnerability, so contact each frame costs HP once
            // per invulnerability window.
            player_HP.Damage(Damage);   //playerのダメージ処理を呼び出す
            isOn = true;    //接地true
            Move_Reverse(); //敵の反転
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && ts.stopped == false)  //プレイヤーと当たっているとき＆&&停止していないとき
        {
            player_HP.Damage(Damage);   //playerのダメージ処理を呼び出す
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")   //プレイヤーと接触しているとき
        {
            isOn = false;   //接地false
        }
    }



    void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.tag == "Ground")   //衝突したものが地面のとき
        {
            isOn = true;
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.tag == "Ground")  //地面と接地しているとき
        {
            isOn = true;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        // Any trigger leaving clears isOn, whatever its tag, even if ground still overlaps.
        isOn = false;
    }

    void Flinch()
    {
    }

    /// <summary>
    /// FlinchFrame counts frames, not seconds. With StopActFrame 30, while isFlinched is true the
    /// flinch handling runs every 30 running frames, then the counter reloads.
    /// </summary>
    void Flinch_Frame_Management()  //ひるみフレーム処理 デバック用、何かが攻撃を受けるまでこれを動かさない
    {
        if (isFlinched == true)
        {
            FlinchFrame--;
            if (FlinchFrame <= 0)
            {
                Flinch();   //敵のひるみ処理
                FlinchFrame = StopActFrame; //敵のひるみフレームを戻す
                if (ReverseAct == true) //reverseAct=の時反転させる
                {
                    Move_Reverse();
                }
            }
        }
    }

    IEnumerator Nyoki() //伸縮
    {
        isAtacking = true;
        AttackTimer = 0;

        //伸びる処理
        while ((!reverse && transform.localScale.y < StrechY)     //正方向&&#伸びきっていない
            || (reverse && transform.localScale.y > StrechY))   //逆方向&&伸びきっていない
        {
            // During a time stop the scale is left alone, but the loop keeps polling every frame.
            if (!ts.stopped) {
                transform.localScale += new Vector3(0, StrechSpeed * Time.deltaTime, 0); //トランスフォームにかかるスケールを変化させる
            }
            yield return null;  //1フレーム待つ
        }
        // The last step usually overshoots, so the scale snaps to the exact target. For example,
        // 2.95 plus 6 × 1/60 gives 3.05, which becomes 3. This write also sets the z scale to 0.
        transform.localScale = new Vector3(transform.localScale.x, StrechY, 0);  //強制的に値を変更
        // WaitForSeconds runs on scaled time and does not check the time stop, so the hold can
        // elapse during a stop.
        yield return new WaitForSeconds(StrechWait); //指定した時間だけ待つ
        

        //縮む処理
        while ((!reverse && transform.localScale.y > FirstY)       //正方向&&縮みきってない
            || (reverse && transform.localScale.y < FirstY))    //逆方向&&縮みきってない
        {
            if (!ts.stopped)
            {
                transform.localScale -= new Vector3(0, StrechSpeed * Time.deltaTime, 0); //トランスフォームにかかるスケールを変化させる
            }
            yield return null;  //1フレーム待つ
        }
        // Snapping back to FirstY and clearing isAtacking lets AttackUpdate start counting toward
        // the next stretch.
        transform.localScale = new Vector3(transform.localScale.x, FirstY, 0); //強制的に値を変更
        isAtacking = false;
    }
}
