/*
 * Makes a platform passable. While an object tagged "Player" is inside this child trigger, the
 * parent's BoxCollider2D is turned off, and it comes back on when the player leaves.
 */
using UnityEngine;

public class throughGround : MonoBehaviour
{
    private bool setOff;
    private BoxCollider2D colliderOfGround;

    // Start is called before the first frame update
    void Start()
    {
        colliderOfGround = transform.parent.gameObject.GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Applied in FixedUpdate, so the collider changes in step with the physics steps.
        if (setOff)
        {
            colliderOfGround.enabled = false;
        }else
        {
            colliderOfGround.enabled = true;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            setOff = true;
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            setOff = false;
        }
    }
}
