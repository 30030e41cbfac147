/*
 * A thrown projectile that spins at RotSpeed degrees per second and damages the player once on
 * overlap, then destroys itself. During a time stop it saves its velocity and freezes. When time
 * resumes it restores that velocity. It is also destroyed once it leaves the screen.
 */
using UnityEngine;

public class JougiBundoki : MonoBehaviour
{
    [Header ("攻撃力")]
    public int Damage;

    [Header ("回転速度")]
    public float RotSpeed;

    private Rigidbody2D rb;
    private Timeisstoped ts;
    private Player player;
    private PlayerHP player_HP;
    private Collider2D col;
    private bool isStopped;
    private Vector3 SavedSpeed;
    private int player_attack_power;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find ("player_stand").GetComponent<Player>();
        rb = GetComponent<Rigidbody2D>();
        ts = GameObject.Find ("MasterObject").GetComponent<Timeisstoped>();
        player_HP = GameObject.Find ("player_stand").GetComponent<PlayerHP>();
    }
    void Update()
    {
        if(ts.stopped){
            // isStopped makes the freeze happen once, so the velocity is saved only on the first
            // stopped frame and is not overwritten by the zero set next.
            if(!isStopped){
                isStopped = true;
                SavedSpeed = rb.velocity;
                rb.velocity = Vector3.zero;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        
        }else{
            if(isStopped) {
                // Clearing the constraints releases FreezeAll, and the saved velocity is then
                // restored on the first frame after the stop.
                rb.constraints = RigidbodyConstraints2D.None;
                rb.constraints = RigidbodyConstraints2D.None;
                rb.velocity = SavedSpeed;
                isStopped = false;
            }
            transform.Rotate(0,0,RotSpeed * Time.deltaTime);
        }
    }
    
    /// <summary>
    /// Using Stay rather than Enter lets a projectile that is already overlapping the player when
    /// time resumes still hit.
    /// </summary>
    void OnTriggerStay2D (Collider2D collider) 
    {
        if (collider.tag == "Player" && !ts.stopped) {
            player_HP.Damage(Damage);
            Destroy(this.gameObject);
        }
    }

    void OnBecameInvisible () {
        Destroy(this.gameObject);
    }
}
