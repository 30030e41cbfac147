using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Pause toggle; timeScale 0 marks paused.
/// </summary>
public class PauseScript : MonoBehaviour
{
    bool isPausing;
    TimeManager tm;
    [SerializeField]GameObject pauseUI;
    Player PlayerSc;
    Timeisstoped ts;
    [SerializeField] AudioMixer audioMixer;
    float Sound;
    // Start is called before the first frame update
    void Start()
    {
        pauseUI.SetActive(false);
        PlayerSc = GameObject.FindWithTag("Player").GetComponent<Player>();
        ts = this.gameObject.GetComponent<Timeisstoped>();


    }

    // Update is called once per frame

    void Update()
    {
        if (Input.GetButtonDown("Pause"))
        {
            if (Time.timeScale!=0)
            {
                Time.timeScale = 0.0f;

                pauseUI.SetActive(true);
                // Current volume is saved so resuming restores it exactly.
                audioMixer.GetFloat("Mastervol",out Sound);
                // Lowers master volume by 10 (dB) while paused.
                audioMixer.SetFloat("Mastervol",Sound-10);
                // The player reads no keys while paused.
                PlayerSc.enabled = false;
            }
            else if (Time.timeScale == 0)
            {
                Time.timeScale = 1.0f;
                pauseUI.SetActive(false);
                // Uses the value saved when pausing.
                audioMixer.SetFloat("Mastervol", Sound);
                // A player who died before the pause stays stopped.
                PlayerSc.enabled = PlayerSc.GetComponent<PlayerHP>().HP > 0;
            }


        }
    }
}
