/*
 * Reports whether this trigger touches ground. The physics callbacks latch enter, stay and exit
 * flags, and IsGround folds them into a result that persists between polls. While the
 * MasterObject's time stop is on, any collider that enters counts as ground.
 */
using UnityEngine;

public class Groundcheck : MonoBehaviour
{
    private string GroundTag = "Ground";
    private string ObjectTag = "Object";
    private bool isGround;    //地面にいる時true false...空中
    private bool isGroundEnter, isGroundStay, isGroundExit;
    Timeisstoped timestop;
    void Start()
    {
        timestop=GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
    }

    //isGroundを返す関数
    public bool IsGround()
    {
        // If enter or stay happened since the last poll, they win over exit. If no flag is set,
        // the previous result is returned unchanged.
        if (isGroundEnter || isGroundStay)
        {
            //地面
            isGround = true;
        }
        else if (isGroundExit)
        {
            //空中
            isGround = false;
        }

        // Clearing the flags here means each poll reflects only the events since the previous
        // poll.
        isGroundEnter = false;
        isGroundStay = false;
        isGroundExit = false;

        return isGround;
    }

    //地面との当たり判定
    void OnTriggerEnter2D(Collider2D other)
    {
        if (timestop.stopped)
        {
            UnityEngine.Debug.Log("時止めin");
            isGroundEnter = true;
        }
        else if (other.tag == GroundTag || other.tag == ObjectTag || other.tag=="enemy")
        {
            UnityEngine.Debug.Log("地面in");
            isGroundEnter = true;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == GroundTag)
        {
            isGroundStay = true;
        }
        else if (other.tag == ObjectTag)
        {
            isGroundStay = true;
        }

    }
    /// <summary>
    /// Any collider leaving sets exit, whatever its tag, so stepping off a non-ground object can
    /// report airborne.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        UnityEngine.Debug.Log("地面out");
        isGroundExit = true;
    }
}
