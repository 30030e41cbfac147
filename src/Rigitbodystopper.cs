/*
 * Freezes this Rigidbody2D while the shared Timeisstoped on MasterObject reports a stop, then
 * restores its motion afterwards.
 */
using UnityEngine;

public class Rigitbodystopper : MonoBehaviour
{
    private Rigidbody2D rb;
    private Timeisstoped timeStopper;
    private Vector3 keepedSpeed;
    private float angSpeed;
    private float mass;
    private bool stopped = false;
    // Start is called before the first frame update
    void Start()
    {
        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if(timeStopper.stopped)
        {
            
            // The snapshot is taken only on the first stopped frame. Later frames would save the
            // zeroed velocity instead.
            if(stopped == false)
            {
                keepedSpeed = rb.velocity;
                angSpeed = rb.angularVelocity;
                mass = rb.mass;
                // Mass stays at 200 until resume, when the saved value is put back.
                rb.mass = 200;
                stopped = true;
            }
            // Zeroed every frame, because gravity and collisions would otherwise rebuild velocity
            // between frames.
            rb.velocity = new Vector3(0, 0, 0);
            rb.angularVelocity = 0;
            transform.position += new Vector3(0, 0, 0);
        }else
        {
            if(timeStopper.stopped == false && stopped == true)
            {
                rb.velocity = keepedSpeed;
                rb.angularVelocity = angSpeed;
                rb.mass = mass;
                stopped = false;
            }
        }
    }
}
