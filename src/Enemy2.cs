using UnityEngine;

/// <summary>
/// Patrols by moving at speed in one direction for 2 s, then reversing. It does not check for time
/// stop.
/// </summary>
public class Enemy2 : MonoBehaviour
{

    
    //編集可能
    public float speed;
    private int direction=1;
    private Timeisstoped timeStopper;
    private float time;
    // Start is called before the first frame update
    void Start()
    {
        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time <= 2)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(speed * direction, 0);
        }
        else if (time >= 2)
        {
            // On the frame the timer passes 2 s, only the direction flips, so the old velocity
            // carries over for that one frame.
            time = 0;
            direction *= -1;
        }


    }
}
