/*
 * Zeroes this body's velocity every frame while the shared time stop is on, and puts the saved
 * velocity back once time runs again.
 */
using UnityEngine;

public class Kine_rbstopper : MonoBehaviour
{
    Rigidbody2D rb;
    Timeisstoped ts;
    Vector3 keepedSpeed;
    bool stopped;
    // Start is called before the first frame update
    void Start()
    {
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ts.stopped)
        {
            // Velocity is captured only on the first stopped frame, so the zeros written
            // afterwards are never saved as the speed to restore.
            if (stopped == false) {
                keepedSpeed = rb.velocity;
                stopped = true;
            }
            rb.velocity = new Vector3(0, 0, 0);
        }
        else if(ts.stopped==false&&stopped==true)
        {
            rb.velocity = keepedSpeed;
            stopped = false;
        }
        
    }
}
