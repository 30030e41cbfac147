/*
 * An enemy that walks left and right while its vertical speed follows a 60-frame cosine wave,
 * giving a hopping path. It turns after MaxRunTime seconds, on entering a Ground trigger, on
 * touching the player, and after a flinch when ReverseAct is set. Weapon triggers lower its HP,
 * and contact deals Damage. While the Timeisstoped component on "MasterObject" reports stopped,
 * its body, collisions and animation are frozen. Start caches the references that all later
 * methods use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Jump_Enemy : MonoBehaviour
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
    [SerializeField] private AudioClip AttackSE;
    [SerializeField] private AudioClip DamageSE;
    [SerializeField] private AudioClip DestroySE;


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
    private int moveingframe;
    private int FlinchFrame;
    private bool isFlinched;
    private float RunTime;
    private bool isRight;
    private int xVector;
    bool isOn;
    void Start()
    {
        player = GameObject.Find ("player_stand").GetComponent<Player>();
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        ts = GameObject.Find ("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find ("player_stand").GetComponent<PlayerHP>();
        // The player's attack power is copied once here, so later changes to it do not affect hits
        // on this enemy.
        player_attack_power = player.attack_power;
        FlinchFrame = StopActFrame;
        RunTime = 0f;
        isFlinched = false;
        isOn = false;
        moveingframe = 0;
        isRight = false;
        xVector = 1;
    }



    void Update()
    {
        
        if(!ts.stopped){
            // At zero HP the collider is turned off at once and the object is destroyed 0.1 s
            // later, the same delay as the DamageEffect tint.
            if(EnemyHP <= 0){
            col.enabled = false;
            Destroy(this.gameObject,0.1f);
            }
            col.isTrigger = false;
            // The Animator runs at speed 1 while time flows and at speed 0 in the stopped branch,
            // so the animation pauses with the time stop.
            GetComponent<Animator>().speed = 1;
            rb.constraints = RigidbodyConstraints2D.None;
            // The second assignment holds: only rotation stays frozen, which releases the
            // FreezeAll set during a stop.
            rb.constraints = RigidbodyConstraints2D.None | RigidbodyConstraints2D.FreezeRotation;
            
            if(sr.isVisible){
                MoveUpdate();
                AttackUpdate();
            }
            else if(!sr.isVisible){
                // Off screen the body sleeps unless nonVisibleAct is set. RunTime still grows
                // below, so a turn can already be due when movement resumes.
                if(!nonVisibleAct) rb.Sleep();
                else if(nonVisibleAct){
                    MoveUpdate();
                }
            }
            
            Flinch_Frame_Management();
            RunTime += Time.deltaTime;
        }
        else if(ts.stopped){
            rb.velocity = new Vector3(0f,0f,0f);
            // The collider becomes a trigger while time is stopped, so collision damage stops, but
            // Weapon triggers still register.
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            col.isTrigger = true;
            GetComponent<Animator>().speed = 0;
        }
    }

    void Enemy_Tackle(){
        player_HP.Damage(Damage);
    }

    void MoveUpdate(){
        // isOn is set by entering a Ground trigger. Either that or reaching MaxRunTime makes the
        // enemy turn.
        if(RunTime >= MaxRunTime || isOn) {
            Move_Reverse();
            isOn = false;
        }
        // Scale follows the walking direction. During a flinch, xVector becomes 0 and the last
        // scale is kept.
        if(!isFlinched){
            if(isRight){
            xVector = 1;
            gameObject.transform.localScale = new Vector3(xVector,1,1);
            }
            else if (!isRight){
                xVector = -1;
                gameObject.transform.localScale = new Vector3(xVector,1,1);
            }
        }
        else if(isFlinched){
            xVector = 0;
        }

        // The vertical speed is RunSpeed times cos(pi times the phase over 60), minus gravity.
        // With RunSpeed 4 and gravity 2, frame 0 gives 2, frame 30 gives -2, and frame 59 gives
        // about -6. At frame 60 the phase wraps back to 2.
        rb.velocity = new Vector2(RunSpeed * xVector,RunSpeed * Mathf.Cos(Mathf.PI * (moveingframe % 60) / 60) - gravity);

        // The phase advances only when MoveUpdate runs, so it pauses during a time stop and while
        // off screen without nonVisibleAct.
        moveingframe++;
    }

    /// <summary>
    /// Flips the direction, restarts RunTime and clears isOn.
    /// </summary>
    void Move_Reverse(){
        isRight = !isRight;
        RunTime = 0;
        isOn = false;
    }

    void AttackUpdate(){
       
    }

    void OnCollisionEnter2D(Collision2D collision) 
    {
        if(collision.gameObject.tag == "Player" && !ts.stopped){
            player_HP.Damage(Damage);
            isOn = true;
            // Reverses here; Move_Reverse clears isOn so MoveUpdate does not turn again.
            Move_Reverse();
        }
        
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" && !ts.stopped)
        {
            // Deals Damage on every physics step that contact with the player lasts.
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
        
        if(collider.tag == "Ground"){
            isOn = true;
        }
        // A Weapon hit lowers HP only while it is positive. It recharges StopTime by ts.Recharge
        // while time runs, even when HP is already zero.
        if(collider.tag == "Weapon"){
            if(EnemyHP > 0){
                EnemyHP = EnemyHP - player_attack_power;
                StartCoroutine(DamageEffect());
                Flinch();
            }
            if(!ts.stopped) ts.StopTime += ts.Recharge;
        }
    }

    void OnTriggerStay2D(Collider2D collider){
        // Only entering a ground trigger turns the enemy, so it can walk out of one.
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
    /// Counts the flinch in Update calls: StopActFrame 20 ends it on the 20th frame. The counter is
    /// then refilled, and the enemy turns if ReverseAct is set.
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
    /// Flashes red at half alpha for 0.1 s and plays DamageSE. A defeated enemy keeps the tint
    /// until it is destroyed.
    /// </summary>
    private IEnumerator DamageEffect()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 0.0f, 0.0f, 0.5f);
        GetComponent<AudioSource>().PlayOneShot(DamageSE);
        yield return new WaitForSeconds(0.1f);
        if(EnemyHP > 0){
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }
}
