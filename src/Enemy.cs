using UnityEngine;

/*2021/2/7
 * サルでも作れる敵　どうしても編集が必要な場合自作することを推奨
 */
public class Enemy : MonoBehaviour
{
    //誰でも編集できる変数
    [Header("移動速度")]
    public float speed;//敵の移動速度
    [Header("重力")]
    public float gravity;
    [Header("接触判定")]
    public EnemyCollisionCheck checkCollision;
    private Rigidbody2D rb;
    private bool rightTleftF;
    private Timeisstoped timeStopper;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
    }

    /// <summary>
    /// Walks in one direction and flips whenever checkCollision reports contact.
    /// </summary>
    void Update()
    {
        if (!timeStopper.stopped)
        {
            // A contact turns the enemy once; the sensor sets isOn again only at a later physics
            // step that still finds it touching.
            if(checkCollision.isOn)
            {
                rightTleftF = !rightTleftF;
                checkCollision.isOn = false;
            }
            float xVector=-1;
            if(rightTleftF)
            {
                xVector = 1;
                // A scale of -1 on x mirrors the sprite and any children to face right.
                transform.localScale = new Vector3(-1,1,1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1,1);
            }
            // Gravity is applied as a constant downward speed, and the whole velocity is
            // overwritten each frame.
            rb.velocity = new Vector2(xVector * speed, -gravity);
        }
    }
}
