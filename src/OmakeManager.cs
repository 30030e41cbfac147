/*
 * Plays the post-game extra scene. A white overlay fades while the music rises, and the player can
 * pause or fast-forward. After AnimeEndTime seconds of scaled time, Escape or Submit leaves for
 * the title screen through a black fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OmakeManager : MonoBehaviour
{
    [SerializeField]
    private float AnimeEndTime = 71;
    private float time;
    [SerializeField]
    private Image fadeImage;
    [SerializeField]
    private AudioSource audio;

    IEnumerator Start()
    {
        time = 0;
        float alpha = 1;
        yield return null;
        
        // Takes about 100 frames to go from alpha 1 to 0. The End_Section volume follows 1 -
        // alpha*3/4, rising from 0.25 to 1.
        while( alpha >= 0)
        {
        alpha -= 0.01f;
            fadeImage.color = new Color(1, 1, 1, alpha);
            GameObject.Find("End_Section").GetComponent<AudioSource>().volume = 1 - alpha * 3 / 4;
            yield return null;
            
        }
        audio.volume = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Uses scaled time, so it stops while paused and runs 20 times faster while Submit is
        // held.
        time += Time.deltaTime;
        
        if(Input.GetButtonDown("Pause"))
        {
            if(Time.timeScale != 0)
            {
                Time.timeScale = 0;
            }else
            {
                Time.timeScale = 1;
            }
        }
        if(Input.GetButtonDown("Submit"))
        {
            Time.timeScale = 20;
        }
        if(Input.GetButtonUp("Submit"))
        {
            Time.timeScale = 1;
        }

        if (Input.GetKeyDown("escape") || Input.GetButtonDown("Submit"))
        {
            // Before AnimeEndTime, Escape or Submit does not exit, though Submit still
            // fast-forwards.
            if(time >= AnimeEndTime)
            StartCoroutine(SceneChange());
        }
    }

    IEnumerator SceneChange()
    {
        float alpha = 0;
        while( alpha <= 1)
        {
        alpha += 0.01f;
            fadeImage.color = new Color(0, 0, 0, alpha);
            yield return null;
            
        }
        yield return new WaitForSeconds(0.1f);
        // Clears the boss flags and sets isfirst, so the title plays its intro video again.
        StageManager.Boss1Entered = false;
        StageManager.Boss2Entered = false;
        StageManager.Boss3Entered = false;
        TitleManager.isfirst = true;
        SceneManager.LoadScene("Title");
        
    }
}
