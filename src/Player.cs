/*
 * Controls the player. Each frame it builds velocity from an input-driven x speed, a
 * jump-or-gravity y speed, and extra speeds that platforms write into AddxSpeed and AddySpeed. It
 * then casts short lines below the feet and above the head to decide grounding and head contact.
 * When BossEnter is true, input is ignored: the player falls until grounded, then stops once at or
 * past bossXpos. Attacks spawn a child weapon; while any Weapon-tagged object exists, grounded
 * walking and jump starts are blocked. PlayerHP supplies the knockback state.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public int attack_power;    //攻撃力
    public float speed;			//速さ
    public float gravity;		//重力加速度
    public float jumpspeed;		//ジャンプ初速度
    public float jumphigh;		//ジャンプの高さ
    public float jumptimelimit; //ジャンプ時間
    public float knockbackspeed;//ノックバック速度
    public bool isRight;        //右向きならtrue
    public GameObject Weapon;   //武器

    [SerializeField] LayerMask GroundLayer,    //レイヤー
                    HeadLayer;

    //ボスのx座標
    public float bossXpos;
    [HideInInspector] public bool BossEnter;
    Rigidbody2D rb;		//ライジッドボディ
    bool isGround;		//地面にいるかどうか（true...いる、false...空中）
    bool isHead;		// 頭上に何かあるかどうか（false....ない、true....ある）
    bool isJump;        //ジャンプ中かどうか（false....そうじゃない、true....ジャンプ中）
    float jumppos;      // ジャンプする時のｙ座標
    float jumptime;     //ジャンプ時間のカウント
    float falltime;     //落下アニメーションするかどうか(==0...地面にたっている）
    float dashtime;     //ダッシュ長押し中カウント（ダッシュ機能はバグるため廃止）
    float beforekey;    //ダッシュ　（ダッシュ機能はバグるため廃止）
    private float AttackWait;//攻撃の間隔を調整する
    
    Animator anim;      //アニメーション


    [SerializeField]public RaycastHit2D hit;//raycast;

    [SerializeField] AudioClip attackSE, jumpSE;//SE

    //壊れる床用、動く床用
    public float AddxSpeed,AddySpeed;

    PlayerHP HP;

    // Start is called before the first frame update
    void Start()
    {
        // The inspector value acts as an offset from the Bossarea object's x. For example, 100
        // with the area at 500 gives 600.
        bossXpos += GameObject.FindWithTag("Bossarea").transform.position.x;
        

        // This sets the frame-rate target for the whole application, not only for this object.
        Application.targetFrameRate = 60;//FPS調整
        rb = GetComponent<Rigidbody2D>();//RigideBody2Dのコンポーネント取得
        anim = GetComponent<Animator>(); // Animatorコンポーネント取得
        HP = GetComponent<PlayerHP>();
        
    }

    // Update is called once per frame
    void Update()
    {
        


        if (BossEnter)
        {
            if (!isGround)
            {
                float yspeed = GetYSpeed();
                rb.velocity = new Vector2(rb.velocity.x, yspeed);
            }
            else if (this.transform.position.x >= bossXpos)
            {
                rb.velocity = Vector2.zero;
                anim.SetBool("run",false);
            }
        }
        else
        {
            // Platform speed is kept only while grounded; leaving the ground drops it.
            if (!isGround) AddxSpeed = 0;

            this.Attack();

            // Adding AddxSpeed is how a moving platform carries the player sideways.
            rb.velocity = new Vector2((GetXSpeed() + AddxSpeed), (GetYSpeed() + AddySpeed));
        }

       // The ground and head checks run after velocity is set, so this frame's movement uses last
       // frame's isGround and isHead.
       GroundandHead();


        anim.SetBool("jump", isJump);           //ジャンプmp
        anim.SetBool("ground", isGround);       //着地中
    }
    float GetXSpeed()
    {
        float t = InputSystem.GetAxis();
        float xSpeed=0;
        // While grounded, x speed stays 0 whenever any Weapon-tagged object exists in the scene;
        // in the air, input still steers.
        if (!GameObject.FindWithTag("Weapon")||!isGround) { xSpeed = t * speed; };
        // During knockback, input is ignored and facing is unchanged. The push goes against the
        // facing direction, so facing right gives -knockbackspeed.
        if (!HP.isKnocked)
        {
            if (xSpeed > 0)
            {
                // Mirroring by scale flips the sprite and any child weapon together.
                transform.localScale = new Vector3(1f, 1f, 1f);
                isRight = true;
                anim.SetBool("run", true);
                dashtime += Time.deltaTime;

            }
            else if (xSpeed < 0)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
                isRight = false;
                anim.SetBool("run", true);
                dashtime += Time.deltaTime;
            }
            else
            {
                dashtime = 0;
                anim.SetBool("run", false); 
            }
        }
        else
        {
            //ノックバックの方向を向く
            if (isRight)
            {
                xSpeed = knockbackspeed * -1;
            }
            else
            {
                xSpeed = knockbackspeed;
            }
        }
        

        
        return xSpeed;
    }

    //yスピード取得
    float GetYSpeed()
    {
        bool isJumpKeyPushed = Input.GetKey(InputSystem.Jump);      //ジャンプを支えているかどうか
        // A jump can only start when no Weapon-tagged object exists, matching the walking lock.
        bool isJumpKeyDown = Input.GetKeyDown(InputSystem.Jump)&&!GameObject.FindWithTag("Weapon");
        float ySpeed=0;

        //接地中は落下時間をリセットする
        if (isGround)
        {
            falltime = 0;

        }

        if (isJumpKeyDown && isGround&&!HP.isKnocked)                     //ジャンプを始めた時
        {
            ySpeed = jumpspeed;                 //ジャンプ
            jumptime += Time.deltaTime;         //時間取得
            jumppos = this.transform.position.y;//今いるｙ座標取得
            isJump = true;                      //ジャンプを始めたことを表すためのフラグ,アニメーション再生
            
            GetComponent<AudioSource>().PlayOneShot(jumpSE);
            falltime = 0;
            jumptime = 0;
        }
        else if (isJump)//ジャンプ中
        {
            // Rising continues only while the key is held, the player is below jumppos + jumphigh,
            // jumptimelimit has not passed, and nothing is overhead. Failing any of these ends the
            // jump, and the next frame falls.
            if (isJumpKeyPushed && jumppos + jumphigh > transform.position.y && jumptimelimit > jumptime&&!isHead)//キー押してる限りは「ジャンプ継続時間」の間上昇できる
            {
                // Rise speed falls linearly with the time held. With jumpspeed 300 and a limit of
                // 0.5 s, at 0.25 s it is 150.
                ySpeed = jumpspeed * ((jumptimelimit - jumptime) / jumptimelimit);
                jumptime += Time.deltaTime;
            }
            else//「ジャンプ継続時間」を過ぎるか、キーを押していないかしたらジャンプ中のフラグをfalseにする
            {
                isJump = false;
                jumptime = 0;
            }

        }
        else//落下
        {
            falltime += Time.deltaTime;                         //時間取得
            // Falling builds on the current body velocity, so a y speed left over from the jump or
            // a platform carries into the fall.
            ySpeed = rb.velocity.y - gravity * Time.deltaTime;  //重力で落下させる
        }

        //終端速度調整
        if (ySpeed < -gravity)
        {
            // The terminal speed equals gravity in magnitude. With gravity 400, the player never
            // falls faster than 400 per second.
            ySpeed = -gravity;
            UnityEngine.Debug.Log("終端速度");
        }
        return ySpeed;
    }

    void Attack()
    {
        float AttackWaitMax = 0.5f;
        AttackWait += Time.deltaTime;
        // Attacks are limited to one per 0.5 s. The wait timer keeps counting between presses, so
        // the first press after a pause fires at once.
        if (Input.GetKeyDown(InputSystem.Fire) && !HP.isKnocked && AttackWait >= AttackWaitMax)
        {
            
            int direction;  //正の方向 1 or 負の方向 -1
            if (isRight)
            {

                direction = 1;
            }
            else
            {
                direction = -1;
            }
            UnityEngine.Debug.Log("攻撃した");

            GetComponent<AudioSource>().PlayOneShot(attackSE);
            anim.SetBool("attack", true);
            anim.Play("Base Layer.Player_attack");
            //武器生成
            GameObject wepon = Instantiate(Weapon, new Vector3(this.transform.position.x + 24*direction, transform.position.y + 14, -1), Quaternion.identity);
            // Parenting keeps the weapon moving with the player. Its spawn point is 24 units ahead
            // of the facing direction, 14 up, at z -1. PlayerHP.Damage destroys child 0 when a
            // weapon exists.
            wepon.transform.parent = this.transform;
            AttackWait = 0;
        }
    }

    //接地判定と頭判定
    void GroundandHead()
    {
        // Mirroring by scale does not change transform.right, so the sides are swapped by hand.
        // The foot line runs from 2 units behind to 10 ahead, 1.5 below the pivot; the head line
        // is the same line raised 34. hit keeps the HeadLayer hit on the foot line, which
        // MoveGround compares with its own collider.
        if (isRight)
        {
            // points は左右に2つずつ
            var leftPoint1 = this.transform.position - this.transform.up * 1.5f - transform.right * 2;
            var rightPoint1 = this.transform.position - this.transform.up * 1.5f + transform.right * 10;

            // leftPoint と rightPoint の間に Layer "ground" と衝突している Collider がなければ null・あれば Collider
            isGround = Physics2D.Linecast(leftPoint1, rightPoint1, GroundLayer);
           
            hit = Physics2D.Linecast(leftPoint1, rightPoint1, HeadLayer);
            isHead =Physics2D.Linecast(leftPoint1 + this.transform.up * 34,
                             rightPoint1 + this.transform.up * 34,
                             HeadLayer);
            UnityEngine.Debug.DrawLine(leftPoint1, rightPoint1, Color.red);
        }
        else
        {
            // points は左右に2つずつ
            var leftPoint1 = this.transform.position - this.transform.up * 1.5f + transform.right * 2;
            var rightPoint1 = this.transform.position - this.transform.up * 1.5f - transform.right * 10;

            // leftPoint と rightPoint の間に Layer "ground" と衝突している Collider がなければ null・あれば Collider
            isGround = Physics2D.Linecast(leftPoint1, rightPoint1, GroundLayer);
            hit = Physics2D.Linecast(leftPoint1, rightPoint1, HeadLayer);
            isHead = Physics2D.Linecast(leftPoint1 + this.transform.up * 34,
                             rightPoint1 + this.transform.up * 34,
                             HeadLayer);
            UnityEngine.Debug.DrawLine(leftPoint1, rightPoint1, Color.red);
        }
    }

    public void ChangeAddxSpeed(float x) { AddxSpeed = x; }

}
