/*
 * A thrown projectile that launches upward at a random angle with speed ShotSpeed, spins, and
 * falls under its own gravity while time runs. It damages the player once unless PlayerHP.isMuteki
 * is set, and then destroys itself. It is also destroyed after 5 s or when it leaves the screen.
 */
using UnityEngine;

public class Kyoukasyo : MonoBehaviour
{
    public int damage;
    public float ShotSpeed;

    private Timeisstoped timeStopper;
    private Rigidbody2D rb;
    private PlayerHP player_HP;

    private void Start() {
        timeStopper = GameObject.Find ("MasterObject").GetComponent<Timeisstoped>();
        rb = GetComponent<Rigidbody2D>();
        // The integer overload of Random.Range gives whole degrees from 60 to 149. For example, 90
        // launches straight up, and 149 launches up and to the left.
        float r = Random.Range(60,150);
        // Initial speed is always ShotSpeed; only the direction is random.
        rb.velocity = new Vector2(Mathf.Cos(r * Mathf.Deg2Rad),Mathf.Sin(r * Mathf.Deg2Rad)) * ShotSpeed;
        player_HP = GameObject.FindWithTag ("Player").GetComponent<PlayerHP>();
        Destroy (this.gameObject,5f);
    }

    void FixedUpdate()
    {
        if(!timeStopper.stopped){
            transform.Rotate(new Vector3(0f,0f,10f));
            // In FixedUpdate, Time.deltaTime is the fixed step, so this subtracts 300 units per
            // second squared. At a 0.02 s step, that is 6 per step.
            rb.velocity = new Vector2(rb.velocity.x,rb.velocity.y - 300f * Time.deltaTime);
        }
        
    }

    void OnTriggerEnter2D (Collider2D hit) {
        if (hit.tag == "Player" && !timeStopper.stopped && !player_HP.isMuteki) {
            UnityEngine.Debug.Log("弾喰らった");
            player_HP.Damage (damage);
            Destroy (this.gameObject);
        }
    }

    void OnTriggerStay2D (Collider2D col) {
        // Stay repeats the check from Enter, so a projectile still overlapping the player hits
        // once invulnerability or a time stop ends.
        if (col.tag == "Player" && !timeStopper.stopped && !player_HP.isMuteki) {
            col.gameObject.GetComponent<PlayerHP>().Damage (damage);
            Destroy (this.gameObject);
        }
    }

    void OnBecameInvisible () {
        Destroy(this.gameObject);
    }
}
