using UnityEngine;

/// <summary>
/// Plays this object's AudioSource and records it as StageManager.NowPlaying, so Timeisstoped can
/// pause and resume the track by name.
/// </summary>
public class Music : MonoBehaviour
{
    public void Play()
    {
        GetComponent<AudioSource>().Play();
        StageManager.NowPlaying = gameObject.name;
    }
}
