/*
 * Plays an intro track, then schedules the loop track to start where the intro ends. It records in
 * StageManager.NowPlaying the name of the object whose source is sounding. Start waits until this
 * object's own clip has finished loading before anything plays, and LoadState reports Loaded only
 * after that.
 */
using System.Collections;
using UnityEngine;

public class BGMLooper : MonoBehaviour
{
    private Timeisstoped ts;
    [SerializeField]
    private AudioSource intro;
    [SerializeField]
    private AudioSource loop;

    public AudioDataLoadState LoadState { get; private set; }

    private static readonly float TransitionTime = 1f;

    private void Awake()
    {
        LoadState = AudioDataLoadState.Loading;
    }

    private IEnumerator Start()
    {
        var source = GetComponent<AudioSource>();
        while (source.clip.loadState == AudioDataLoadState.Loading)
        {
            yield return new WaitForSeconds(1f);
        }

        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        StartCoroutine(loopmusic());

        StageManager.NowPlaying = intro.gameObject.name;
        intro.Play();
        LoadState = AudioDataLoadState.Loaded;
    }

    private void Update()
    {
        // Seconds left in the intro, counted in samples: 441000 samples at 44100 Hz with 396900
        // played leaves 1 second.
        var timeRemainOfCurrent = (float)(intro.clip.samples - intro.timeSamples) / intro.clip.frequency;
        if (timeRemainOfCurrent < TransitionTime)
        {
            loop.PlayDelayed(timeRemainOfCurrent);
        }
    }

    private IEnumerator loopmusic()
    {
        // Waits until the next frame would pass the intro's end.
        while (intro.time + Time.deltaTime <= intro.clip.length)
            yield return null;


        if (StageManager.NowPlaying == intro.gameObject.name)
        {
            StageManager.NowPlaying = loop.gameObject.name;
        }
    }
}
