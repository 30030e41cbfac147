/*
 * Runs the time-stop gauge: the TimeStop key starts and ends a stop, StopTime drains while
 * stopped, and an empty gauge ends the stop. Other scripts read the public stopped flag. Stop and
 * Resume also set the "_Threshold" property of mat and swap the music. Stop pauses the AudioSource
 * named by StageManager.NowPlaying and plays the "Stop" object, and Resume reverses both.
 */
using UnityEngine;
using UnityEngine.UI;


public class Timeisstoped : MonoBehaviour
{
    public bool stopped = false;
    public float StopTimeMax;
    public float StopTime;
    public float Recharge;
    public float Parameter;

    public Slider Timebar;

    public Material mat;
    private int ID;
    private string whatplayed;
    // Start is called before the first frame update
    void Start()
    {
        StopTime = StopTimeMax;
        Timebar.maxValue = StopTimeMax;
        ID = Shader.PropertyToID("_Threshold");
        mat.SetFloat(ID, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if(StopTime > StopTimeMax)
        {
            StopTime = StopTimeMax;
        }

        // With the gauge at zero the key is ignored, so a StopTimeMax of 0 disables time stop.
        if(StopTime > 0)
        {
            // TypeA toggles the stop on each press. Otherwise the stop lasts while the key is
            // held.
            if (InputSystem.TypeA && Input.GetKeyDown(InputSystem.TimeStop))
            {
                if (!stopped)
                {
                    Stop();
                }
                else
                {
                    Resume();
                }
            }
            else if(!InputSystem.TypeA)
            {
                if (Input.GetKeyDown(InputSystem.TimeStop))
                {
                    Stop();
                }
                if(Input.GetKeyUp(InputSystem.TimeStop))
                {
                    Resume();
                }
            }
        }


        if(stopped)
        {
            StopTime -= Time.deltaTime;
            if(StopTime <= 0)
            {
                Resume();
                
            }
        }
        Timebar.value = StopTime;
    }

    private void Stop()
    {
        stopped = true;
        UnityEngine.Debug.Log("時は止まった……");
        mat.SetFloat(ID, Parameter);
        GameObject.Find(StageManager.NowPlaying).GetComponent<AudioSource>().Pause();
        // Saved before NowPlaying is overwritten with "Stop", so Resume can restore it.
        whatplayed = StageManager.NowPlaying;
        GameObject.Find("Stop").GetComponent<AudioSource>().Play();
        StageManager.NowPlaying = "Stop";
    }

    private void Resume()
    {
        stopped = false;
        UnityEngine.Debug.Log("そして時は動き出す…");
        mat.SetFloat(ID, 0);
        GameObject.Find("Stop").GetComponent<AudioSource>().Stop();
        StageManager.NowPlaying = whatplayed;
        GameObject.Find(StageManager.NowPlaying).GetComponent<AudioSource>().UnPause();
    }
}
