/*
 * Applies the chosen difficulty to the player and the time-stop gauge when a stage loads. Run
 * state lives in statics shared across scenes: difficulty, current stage, the music object name
 * and the boss-entered flags.
 */
using UnityEngine;

/// <summary>
/// Order matters, because ButtonFunction casts slider values 0-3 onto these members and
/// TitleManager casts them back.
/// </summary>
public enum Diff
{
    Easy,
    Nomal,
    Hard,
    Extra
}

public class StageManager : MonoBehaviour
{
    public static Diff diff = Diff.Nomal;
    [SerializeField]
    private PlayerHP PlHP;
    [SerializeField]
    private Timeisstoped ts;
    public static string NowPlaying;
    public static string NowStage;
    public static bool Boss1Entered = false;
    public static bool Boss2Entered = false;
    public static bool Boss3Entered = false;

    private void Awake() 
    {
        if(NowPlaying == null)
        {
            // NowPlaying names the GameObject whose AudioSource Timeisstoped pauses during a stop.
            NowPlaying = "BGM_Nomal";
        }
        Cursor.visible = false;
        // Done in Awake so it comes before Timeisstoped.Start, which copies StopTimeMax into
        // StopTime. Extra's maximum of zero leaves time stop unusable.
        switch (diff)
        {
            case Diff.Easy:
                PlHP.HP = 150;
                PlHP.HPbar.maxValue = PlHP.HP;
                PlHP.HPbar.value = PlHP.HPbar.maxValue;
                ts.Recharge = 0.4f;
                ts.StopTimeMax = 4;
                break;
            case Diff.Nomal:
                PlHP.HP = 100;
                PlHP.HPbar.maxValue = PlHP.HP;
                PlHP.HPbar.value = PlHP.HPbar.maxValue;
                ts.Recharge = 0.3f;
                ts.StopTimeMax = 3;
                break;
            case Diff.Hard:
                PlHP.HP = 100;
                PlHP.HPbar.maxValue = PlHP.HP;
                PlHP.HPbar.value = PlHP.HPbar.maxValue;
                ts.Recharge = 0.2f;
                ts.StopTimeMax = 2;
                break;
            case Diff.Extra:
                PlHP.HP = 100;
                PlHP.HPbar.maxValue = PlHP.HP;
                PlHP.HPbar.value = PlHP.HPbar.maxValue;
                ts.Recharge = 0.0f;
                ts.StopTimeMax = 0;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
