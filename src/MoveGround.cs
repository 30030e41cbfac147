/*
 * Moves a platform along an ellipse by rewriting its velocity each frame. This happens only while
 * the Bossarea camera controller reports inBoss and the player's BossEnter is false. On a time
 * stop it saves its own velocity and the player's AddxSpeed, zeroes both, and restores them on the
 * first running frame afterwards. While the player's foot ray hits this collider, the platform's x
 * velocity is handed to the player as AddxSpeed so the player is carried along.
 */
using UnityEngine;

public class MoveGround : MonoBehaviour
{
    Rigidbody2D rb;
    CameraController bs;
    Timeisstoped ts;
    Player Player;
    [SerializeField] float v0;//角速度と半径でベクトルの大きさを決める
    float t;
    float Omega;
    [SerializeField] float ratio;//半径のXY比
    Collider2D col;
    Vector3 SavedVector;
    float SavedSpeed;
    bool Stopped;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        bs = GameObject.FindWithTag("Bossarea").GetComponent<CameraController>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        col = gameObject.GetComponent<Collider2D>();
        Player = GameObject.Find("player_stand").GetComponent<Player>();
        // The parent's local x offset is used as the radius. For example, v0 2, ratio 1 and offset
        // 4 give Omega 0.5 rad/s. A negative offset flips v0's sign, so the platform runs the
        // other way round.
        Omega = v0 * ratio / Mathf.Abs(transform.parent.localPosition.x);
        if (transform.parent.localPosition.x < 0)v0 *= -1;
        
    }

    // Update is called once per frame
    void Update()
    {
        if (ts.stopped && !Stopped)
        {
            SavedVector = rb.velocity;
            rb.velocity = Vector2.zero;
            SavedSpeed = Player.AddxSpeed;
            Player.AddxSpeed = 0;
            if (Player.hit.collider == col) Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Stopped = true;
        }
        else if (!ts.stopped  && bs.inBoss&&! Player.BossEnter)
        {
            t += Time.deltaTime;
            // This is the derivative of an elliptical path. At t 0 it gives (0, v0), straight up;
            // after a quarter turn it gives (-ratio·v0, 0).
            rb.velocity =new Vector3(Mathf.Sin(Omega * t * -1) * ratio, Mathf.Cos(Omega * t), 0) * v0;

            if (Player.hit.collider == col)
            {
                UnityEngine.Debug.Log(Player.hit.collider == col);
                Player.AddxSpeed = rb.velocity.x;
                UnityEngine.Debug.Log(Player.AddxSpeed);
            }

            // The restore runs after the new velocity was written above, so on the first frame
            // after a stop the saved velocity replaces the freshly computed one.
            if (Stopped)
            {
                rb.velocity = SavedVector;
                Player.AddxSpeed = SavedSpeed;
                Stopped = false;
            }
        }
        // Once the player has entered the boss, the platform is held still every frame.
        if (Player.BossEnter& rb.velocity != Vector2.zero) rb.velocity = Vector2.zero;
    }

    
}
