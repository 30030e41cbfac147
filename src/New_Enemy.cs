/*
 * A patrol enemy run in FixedUpdate. It walks left or right, turns when its EnemyCollisionCheck
 * reports isOn, and falls at -gravity. Enemy_Attack and Flinch are public and called from
 * elsewhere. A flinch stops the walk and blinks the renderer each step until the count runs out.
 * While the Timeisstoped component reports stopped, nothing here runs.
 */
using UnityEngine;

public class New_Enemy : MonoBehaviour
{
    [Header ("移動速度")]
    public float speed;

    [Header ("重力")]
    public float gravity;

    [Header ("攻撃力")]
    public int damage;

    [Header ("画面外行動")]
    public bool nonVisibleAct;

    [Header ("被ダメージ時ひるみ")]
    public bool StopAct;

    [Header ("ひるみ継続フレーム数")]
    public int StopActTime;

    [Header ("ひるみ後反転")]
    public bool ReverseAct;

    [Header ("接触判定")]
    public EnemyCollisionCheck checkCollision;
    private SpriteRenderer sr;
    private Rigidbody2D rb;
    private bool rightTleftF;
    private Timeisstoped timeStopper;
    private PlayerHP player_HP;
    private bool isFlinched;
    private int FlinchTime;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find ("player_stand").GetComponent<PlayerHP>();
        FlinchTime = StopActTime;
    }

    void FixedUpdate () {
        if(!timeStopper.stopped){

            // A renderer that the blink turned off reports invisible too, so it counts as seen
            // and is turned on again here.
            if (sr.isVisible || nonVisibleAct || !sr.enabled) {
                // The direction toggles on every step that isOn is true, not only when it first
                // becomes true.
                if(checkCollision.isOn) rightTleftF = !rightTleftF;
                int x = -1;
                if(!isFlinched){
                    sr.enabled = true;
                    // rightTleftF true walks toward positive x with scale -1, so the unflipped
                    // sprite faces left.
                    if (rightTleftF) 
                    {
                        x = 1;
                        transform.localScale = new Vector3(-1,1,1);
                    }
                    else 
                    {
                        transform.localScale = new Vector3(1,1,1);
                    }
                }else{
                    UnityEngine.Debug.Log("怯み中");
                    x = 0;
                    // Toggling enabled each step makes the sprite blink during the flinch.
                    sr.enabled = !sr.enabled;
                }
                rb.velocity = new Vector2(x * speed,-gravity);
            }
            else {
                rb.Sleep();
            }

            // The flinch is counted in fixed steps, even off screen. For example, StopActTime 50
            // at a 0.02 s step lasts 1 s.
            if(isFlinched){
                FlinchTime--;
                if(FlinchTime <= 0){
                    isFlinched = false;
                    FlinchTime = StopActTime;
                    if(ReverseAct) rightTleftF = !rightTleftF;
                }
            }
        }
    }

    /// <summary>
    /// Deals damage only while time is not stopped.
    /// </summary>
    public void Enemy_Attack () {
        if(!timeStopper.stopped){
            UnityEngine.Debug.Log("攻撃食らった");
            player_HP.Damage(damage);
        }
    }
    /// <summary>
    /// Each hit starts a full flinch, also during one.
    /// </summary>
    public void Flinch(){
        if(StopAct){
            isFlinched = true;
            FlinchTime = StopActTime;
            UnityEngine.Debug.Log("Flinch now");
        }
    }
}
