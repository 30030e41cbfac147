/*
 * An enemy that walks back and forth while facing the player, and throws one of two projectile
 * prefabs every AttackWait seconds of visible time. Each throw runs as a coroutine that holds the
 * enemy still and skips MoveUpdate. The projectile's direction and spin are mirrored by the
 * enemy's facing. Weapon triggers lower HP and can start a flinch, and contact deals Damage.
 * During a Timeisstoped stop, the body, collisions and animation are frozen. Start caches the
 * references that the rest depends on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MathTeacher : MonoBehaviour
{
    [Header ("HP")]
    public int EnemyHP;

    [Header ("攻撃力")]
    public int Damage;

    [Header ("移動速度")]
    public float RunSpeed;

    [Header ("折り返すまでの時間")]
    public float MaxRunTime;

    [Header ("スコア")]
    public int Score;

    [Header ("重力")]
    public float gravity;

    [Header ("画面外行動する")]
    public bool nonVisibleAct;

    [SerializeField] private AudioClip Attack1SE;
    [SerializeField] private AudioClip Attack2SE;
    [SerializeField] private AudioClip DamageSE;
    [SerializeField] private AudioClip DestroySE;

    [Header ("攻撃の間隔")]
    public float AttackWait;

    [Header ("横投げの割合")]
    public int wari;

    [Header ("攻撃が現れる場所")]
    public Vector3 FirstPoint;
    public GameObject YokoAttack;

    [Header ("横投げの速さ")]
    public float YokoSpeed;
    public GameObject UeAttack;

    [Header ("上投げの速さのX")]
    public float UeSpeedX;

    [Header ("上投げの速さのY")]
    public float UeSpeedY;

    [Header ("被ダメージ時ひるむ")]
    public bool canStopAct;

    [Header ("ひるみ継続フレーム数")]
    public int StopActFrame;

    [Header ("ひるみ後反転")]
    public bool ReverseAct;
    SpriteRenderer sr;
    private Rigidbody2D rb;
    private Timeisstoped ts;
    private Player player;
    private PlayerHP player_HP;
    private Collider2D col;
    private int player_attack_power;
    private int FlinchFrame;
    private bool isFlinched;
    private float RunTime;
    private bool isRight;
    /// <summary>
    /// Start overwrites this with 1, so walking begins toward positive x.
    /// </summary>
    private int xVector = -1;
    bool isAtacking;
    Vector3 SavedSpeed;
    float AttackTimer;
    bool isOn;
    void Start()
    {
        player = GameObject.Find ("player_stand").GetComponent<Player>();
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        ts = GameObject.Find ("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find ("player_stand").GetComponent<PlayerHP>();
        // Copied once, so later changes to player.attack_power are not seen here.
        player_attack_power = player.attack_power;
        FlinchFrame = StopActFrame;
        RunTime = 0f;
        isFlinched = false;
        isOn = false;
        isRight = false;
        xVector = 1;
    }

    void Update()
    {
        
        if(!ts.stopped){
            if(EnemyHP <= 0){
            // At zero HP the collider is turned off and destruction follows 0.1 s later.
            col.enabled = false;
            Destroy(this.gameObject,0.1f);
            }
            col.isTrigger = false;
            GetComponent<Animator>().speed = 1;
            rb.constraints = RigidbodyConstraints2D.None;
            // The second assignment holds, leaving only rotation frozen and releasing the
            // FreezeAll from a time stop.
            rb.constraints = RigidbodyConstraints2D.None | RigidbodyConstraints2D.FreezeRotation;
            
            if(sr.isVisible){
                // While a throw runs, MoveUpdate is skipped. RunTime therefore does not grow, and
                // the velocity stays as AttackCoroutine set it.
                if(!isAtacking) MoveUpdate();
                AttackUpdate();
            }
            else if(!sr.isVisible){
                if(!nonVisibleAct) rb.Sleep();
                else if(nonVisibleAct){
                    // Off screen with nonVisibleAct the enemy walks but never attacks, and
                    // AttackTimer does not grow.
                    MoveUpdate();
                }
            }
            
            Flinch_Frame_Management();
            
            
        }
        else if(ts.stopped){
            rb.velocity = new Vector3(0f,0f,0f);
            col.isTrigger = true;
            // Frozen as a trigger during a stop, so collisions stop while Weapon triggers still
            // register.
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            GetComponent<Animator>().speed = 0;
        }
    }

    void Enemy_Tackle(){
        player_HP.Damage(Damage);
    }

    void MoveUpdate(){
        // RunTime grows only inside MoveUpdate here, so walking time is counted only while the
        // enemy moves.
        RunTime += Time.deltaTime;
        if(RunTime >= MaxRunTime ||isOn) {
            Move_Reverse();
            isOn = false;
        }
        // Facing follows the player's side, not the walking direction, so the sprite can face away
        // from its movement. Attack uses this scale as the throw direction.
        if(transform.localScale.x > 0 && player.transform.position.x < this.transform.position.x){
            gameObject.transform.localScale = new Vector3(-1,1,1);
            UnityEngine.Debug.Log("左向き");
        }
        else if (transform.localScale.x < 0 && player.transform.position.x > this.transform.position.x){
            gameObject.transform.localScale = new Vector3(1,1,1);
            UnityEngine.Debug.Log("右向き");
        }
        
        if(isFlinched){
            // A flinched enemy only falls; xVector keeps the walking direction for after it.
            rb.velocity = new Vector2(0,-gravity);
            return;
        }
        

        // Walks at RunSpeed in the direction of xVector while falling at -gravity.
        rb.velocity = new Vector2(RunSpeed * xVector,-gravity);
    }

    /// <summary>
    /// Turns by flipping the sign of xVector and restarts RunTime. isOn is cleared by MoveUpdate
    /// after this call, but not when a flinch triggers the turn.
    /// </summary>
    void Move_Reverse(){
        isRight = !isRight;
        xVector *= -1;
        RunTime = 0;
    }

    void AttackUpdate(){
        // The timer grows only while no throw runs. With a positive AttackWait, a second throw
        // therefore cannot start during one. With AttackWait 2, throws come about every 2 s of
        // visible walking, plus the 0.4 s each throw takes.
        if(!isAtacking) AttackTimer += Time.deltaTime;
        if(AttackTimer >= AttackWait){
            AttackTimer = 0;
            StartCoroutine(AttackCoroutine());
        }
       
    }

    void OnCollisionEnter2D(Collision2D collision) 
    {
        if(collision.gameObject.tag == "Player" && !ts.stopped){
            // Touching the player deals damage but does not set isOn, so it does not make this
            // enemy turn.
            player_HP.Damage(Damage);
        }
        
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" && !ts.stopped)
        {
            player_HP.Damage(Damage);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player"){
            isOn = false;
        }
    }

    void OnTriggerEnter2D(Collider2D collider){
        
        // Entering a Ground trigger sets isOn, and the next MoveUpdate turns the enemy.
        if(collider.tag == "Ground"){
            isOn = true;
        }
        if(collider.tag == "Weapon"){
            // A Weapon hit lowers HP only while it is positive. StopTime is recharged on every
            // Weapon hit while time runs.
            if(EnemyHP > 0){
                EnemyHP = EnemyHP - player_attack_power;
                StartCoroutine(DamageEffect());
                Flinch();
            }
            if(!ts.stopped) ts.StopTime += ts.Recharge;
        }
    }

    void OnTriggerStay2D(Collider2D collider){
    }

    void OnTriggerExit2D(Collider2D collider){
        isOn = false;
    }
    
    /// <summary>
    /// Each hit starts a full flinch, also during one.
    /// </summary>
    private void Flinch(){
        if(canStopAct){
            isFlinched = true;
            FlinchFrame = StopActFrame;
        }
    }

    /// <summary>
    /// Counts the flinch in Update calls. When the counter reaches zero it is refilled, and the
    /// enemy turns if ReverseAct is set.
    /// </summary>
    private void Flinch_Frame_Management(){
        if(isFlinched){
            FlinchFrame--;
            if(FlinchFrame <= 0) {
                isFlinched = false;
                FlinchFrame = StopActFrame;
                if(ReverseAct) Move_Reverse();
            }
        }
    }

    /// <summary>
    /// Holds still for 0.2 s, throws, waits another 0.2 s, then restores the velocity saved before
    /// the throw and lets MoveUpdate run again.
    /// </summary>
    private IEnumerator AttackCoroutine()
    {
        isAtacking = true;
        SavedSpeed = rb.velocity;
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.2f);
        // The scale's x sign, 1 or -1, is passed as the direction.
        this.Attack(transform.localScale.x);
        yield return new WaitForSeconds(0.2f);
        rb.velocity = SavedSpeed;
        isAtacking = false;
    }

    private void Attack(float s){
        // The integer Random.Range gives 0 to 9. With wari 3, the values 0, 1 and 2 pick the
        // sideways throw, so 3 in 10 throws go sideways. wari 0 never picks it, and 10 or more
        // always does.
        if(Random.Range(0,10) < wari){
            GameObject t = Instantiate(YokoAttack,transform.position + FirstPoint,Quaternion.identity);
            // s mirrors the launch velocity and the JougiBundoki spin, so a left-facing enemy
            // throws leftward with the spin reversed. Both prefabs need a Rigidbody2D and a
            // JougiBundoki. FirstPoint is added without mirroring.
            t.GetComponent<Rigidbody2D>().velocity = new Vector3(YokoSpeed * s,0,0);
            t.GetComponent<JougiBundoki>().RotSpeed *= s;
            GetComponent<AudioSource>().PlayOneShot(Attack1SE);
        }else{
            GameObject t = Instantiate(UeAttack,transform.position + FirstPoint,Quaternion.identity);
            t.GetComponent<Rigidbody2D>().velocity = new Vector3(UeSpeedX * s,UeSpeedY,0);
            t.GetComponent<JougiBundoki>().RotSpeed *= s;
            GetComponent<AudioSource>().PlayOneShot(Attack2SE);
        }
    }

    /// <summary>
    /// Flashes red at half alpha for 0.1 s with DamageSE. A defeated enemy keeps the tint until it
    /// is destroyed.
    /// </summary>
    private IEnumerator DamageEffect()
    {
        sr.color = new Color(1.0f, 0.0f, 0.0f, 0.5f);
        GetComponent<AudioSource>().PlayOneShot(DamageSE);
        yield return new WaitForSeconds(0.1f);
        if(EnemyHP > 0){
            sr.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
