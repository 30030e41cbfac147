/*
 * An enemy that moves against the player by copying the player's velocity with its horizontal part
 * negated. It caches the player's components and the Timeisstoped component on "MasterObject", and
 * it halts whenever that component reports stopped. Weapon triggers lower its HP, tint it, can
 * start a flinch, and add ts.Recharge to ts.StopTime. Contact with the player deals Damage. Start
 * must run before Update, because every later method uses the references it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Imitate_Enemy : MonoBehaviour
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
    private Rigidbody2D player_rb;
    
    private Timeisstoped ts;
    private Player player;
    private PlayerHP player_HP;
    private Collider2D col;
    private int player_attack_power;
    private int FlinchFrame;
    private bool isFlinched;
    private float RunTime;
    private bool isRight;
    private int xVector;
    bool isOn;
    /// <summary>
    /// Finds "player_stand" and "MasterObject" by name, and the later methods use them without
    /// checks. player_attack_power is copied once here, so a later change to player.attack_power
    /// does not change the damage this enemy takes.
    /// </summary>
    void Start()
    {
        player = GameObject.Find ("player_stand").GetComponent<Player>();
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        player_rb = GameObject.Find ("player_stand").GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        ts = GameObject.Find ("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find ("player_stand").GetComponent<PlayerHP>();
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
            // At zero HP the object is destroyed 0.1 s later, the same delay as the DamageEffect
            // tint. Its collider is turned off so that no further hits or contact damage register
            // in the meantime.
            if(EnemyHP <= 0){
            Destroy(this.gameObject,0.1f);
            col.enabled = false;
            }
            col.isTrigger = false;

            rb.constraints = RigidbodyConstraints2D.None;
            // The second assignment is the one that holds. While time runs, only rotation stays
            // frozen, which undoes the FreezeAll set during a time stop.
            rb.constraints = RigidbodyConstraints2D.None | RigidbodyConstraints2D.FreezeRotation;
            
            // On screen the enemy moves. Off screen its body is put to sleep unless nonVisibleAct
            // is set, and in that case it moves but does not attack.
            if(sr.isVisible){
                MoveUpdate();
                AttackUpdate();
            }
            else if(!sr.isVisible){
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
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            col.isTrigger = true;
        }
    }

    void Enemy_Tackle(){
        player_HP.Damage(Damage);
    }

    void MoveUpdate(){
        // Mirrors the player on x: a player moving at (3, 0) gives (-3, 0) here.
        rb.velocity = new Vector2(-player_rb.velocity.x,player_rb.velocity.y);
        // A vertical speed of exactly zero is replaced by a fall. For example, a player at (4, 0)
        // with gravity 5 gives (-4, -5), while a jumping player's vertical speed is copied as is.
        if(rb.velocity.y == 0){
            rb.velocity = new Vector2(-player_rb.velocity.x,-gravity);
        } 
        // A flinched enemy stops mirroring and only falls.
        if(isFlinched){
            rb.velocity = new Vector2(0,-gravity);
        }
        // Facing follows the sign of the horizontal speed, and at zero the last scale is kept.
        if (rb.velocity.x > 0) {
            gameObject.transform.localScale = new Vector3(1,1,1);
        } else if (rb.velocity.x < 0) {
            gameObject.transform.localScale = new Vector3(-1,1,1);
        }
            
        
    }

    /// <summary>
    /// Flips isRight, restarts the RunTime count and clears isOn. It is called when a flinch ends
    /// and ReverseAct is set.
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
        }
        
    }

    /// <summary>
    /// Deals Damage again on every physics step that contact with the Player-tagged object lasts,
    /// after the first hit in OnCollisionEnter2D.
    /// </summary>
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
        
        if(collider.tag == "Ground"){
            isOn = true;
        }
        // A Weapon hit subtracts the player's attack power only while HP is positive. StopTime is
        // recharged on every Weapon hit while time runs, including hits on an enemy already at
        // zero HP.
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
        
    }

    void OnTriggerExit2D(Collider2D collider){
        // Leaving any trigger, not only Ground, clears isOn.
        isOn = false;
        
    }
    
    private void Flinch(){
        // Each hit starts a full flinch, also during one.
        if(canStopAct){
            isFlinched = true;
            FlinchFrame = StopActFrame;
        }
    }

    /// <summary>
    /// Counts the flinch in Update calls, so its length in seconds depends on frame rate. For
    /// example, StopActFrame 30 ends it on the 30th frame, and the counter is then refilled for the
    /// next hit.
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
    /// Tints the sprite red at half alpha and plays DamageSE. After 0.1 s the colour is restored
    /// only if HP is still positive, so a defeated enemy stays red until it is destroyed.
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
