/*
 * Freezes this object's Animator while the MasterObject's Timeisstoped flag is set, and restores
 * normal speed once it clears.
 */
using UnityEngine;

public class AnimeStopper : MonoBehaviour
{
    private void Start()
    {
        anim = GetComponent<Animator>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
    }

    private void Update()
    {
        if (ts.stopped == true && zeroSpeed == false)
        {
            anim.speed = 0f;
            zeroSpeed = true;
        }

        if (ts.stopped == false && zeroSpeed == true)
        {
            anim.speed = 1f;
            zeroSpeed = false;
        }
    }

    private Timeisstoped ts;
    private Animator anim;

    /// <summary>
    /// Remembers the speed last applied, so the Animator is written only when the flag changes.
    /// </summary>
    private bool zeroSpeed;
}
