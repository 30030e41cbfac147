/*
 * Patrols back and forth. FirstMove sets a rightward velocity and starts the timer, and each time
 * the timer reaches RunTime the velocity flips sign and the timer restarts. For example, RunSpeed
 * 3 and RunTime 2 give 2 s at +3, then 2 s at -3.
 */
using UnityEngine;

public class MovePattern : MonoBehaviour
{
    Rigidbody2D rb;
    [SerializeField]bool isRunning;
    bool isRight=true;
    public float RunTime;
    
    public float RunSpeed;
    [SerializeField]float hoge;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void FirstMove()
    {
        rb.velocity = new Vector3(RunSpeed, 0, 0);
        isRunning = true;
        UnityEngine.Debug.Log("初期化");
    }

    void Update()
    {
        MoveUpdate();
    }

    void MoveUpdate()
    {
        if (isRunning)
        {
            hoge += Time.deltaTime;
        }

        // This check runs even before FirstMove. Because the timer starts at 0, a RunTime of 0 or
        // less flips direction every frame.
        if (hoge >= RunTime)
        {
            if (isRight)
            {
                rb.velocity = new Vector3(RunSpeed * -1, 0, 0);
                isRight = false;
            }
            else
            {
                rb.velocity = new Vector3(RunSpeed, 0, 0);
                isRight = true;
            }
            hoge = 0;
        }
    }
    
}
