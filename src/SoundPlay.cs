/*
 * Plays the indexed source's own clip as a one-shot, so repeated calls overlap.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour
{
    [SerializeField]
    private AudioSource[] SE;

    public void getSE(int num)
    {
        SE[num].PlayOneShot(SE[num].clip);
    }
}
