using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Counts the stage timer down except during events, and loads Gameover once it reaches zero.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public int MaximumTime;
    public static float StageTime;
    public Text Timetext;
    public bool Event;

    // Start is called before the first frame update
    void Start()
    {
        StageTime = MaximumTime;
    }

    // Update is called once per frame
    void Update()
    {
        if(!Event)
        {
            StageTime -= Time.deltaTime;
        }
        // Rounds up for display, so 2.3 seconds left shows 3 and 0 appears only once time is up.
        Timetext.text = "" + (int)(StageTime + 0.999f);
        if(StageTime <= 0)
        {
            UnityEngine.Debug.Log("しんでしまった……");
            SceneManager.LoadScene("Gameover");
        }
    }
    /// <summary>
    /// Truncates, unlike the display, so 2.3 returns 2.
    /// </summary>
    public static int gettime()
    {
        return (int)StageTime;
    }
}
