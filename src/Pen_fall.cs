/*
 * A falling pen hazard. It is pushed along its local right axis until it reaches Ground, then it
 * stops, plays a sound and disappears half a second later. A weapon hit removes it at once and
 * refills stop time unless time is stopped. It hurts the player on touch while time runs.
 */
using UnityEngine;

public class Pen_fall : MonoBehaviour
{
    public int Damage = 8;
    private Rigidbody2D rb;
    public bool isCatched;
    private bool stop;
    private Timeisstoped ts;
    private PlayerHP PsHP;
    [SerializeField] private AudioClip FallSE;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        PsHP = GameObject.FindWithTag("Player").GetComponent<PlayerHP>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
    }
    void Update()
    {
        // The force of 250 is added on every frame, so the push grows with frame rate, and it does
        // not pause while time is stopped.
        if(!stop)
        rb.AddForce(transform.right*250);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player"&& ts.stopped == false)
        {
            PsHP.Damage(Damage);
        }
        if(col.tag=="Weapon")
        {
            if (ts.stopped == false)
            {
                ts.StopTime += ts.Recharge;
            }
            Destroy(gameObject);
        }
        if(col.gameObject.tag=="Ground")
        {
            rb.velocity = new Vector2(0, 0);
            GetComponent<AudioSource>().PlayOneShot(FallSE);
            stop =true;
            Destroy(gameObject, 0.5f);
        }
    }
}
