/*
 * Passes each slider value unchanged to the mixer's exposed Mastervol, BGMvol or SEvol parameter,
 * so callers must supply the mixer's units.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundOption : MonoBehaviour
{
    [SerializeField]
    private AudioMixer audioMixer;

    public void SetMaster(float volume)
    {
        audioMixer.SetFloat("Mastervol", volume);
    }

    public void SetBGM(float volume)
    {
        audioMixer.SetFloat("BGMvol", volume);
    }

    public void SetSE(float volume)
    {
        audioMixer.SetFloat("SEvol", volume);
    }
}
