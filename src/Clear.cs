/*
 * The result screen. Awake picks the stage label and rank thresholds from StageManager.NowStage.
 * Start, which always runs after Awake, grades the time value and PlayerHP.TotalDamage into S, A
 * or B sprites and fills in the texts. A stage name matching none of the three cases leaves every
 * threshold at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clear : MonoBehaviour
{
    [SerializeField] private Text Stagetext;
    [SerializeField] private Text Timetext;
    [SerializeField] private Text HPtext;
    [SerializeField] private Text Difftext;

    private string Timerank;
    private string HPrank;
    private float TimeS;
    private float TimeA;
    private float TimeB;
    private float HPS;
    private float HPA;
    private float HPB;
    [SerializeField] private Image TimerankIM;
    [SerializeField] private Image HPrankIM;
    [SerializeField] private Sprite S, A, B;

    void Awake()
    {
        Cursor.visible = true;
        string Sts = StageManager.NowStage;
        if (Sts == "Stage1")
        {
            Stagetext.text = "<color=#FFFFFF>ステージ１</color>";
            TimeS = 50;
            TimeA = 75;
            TimeB = 100;
            HPS = 10;
            HPA = 30;
            HPB = 50;
        }
        else if (Sts == "Stage2")
        {
            Stagetext.text = "<color=#1B5BF5>ステージ２</color>\n<color=#EC0808>タイトルがめんで「s,t,3」をドウジにおすと\nステージ３にちょうせんできます</color>";
            TimeS = 70;
            TimeA = 100;
            TimeB = 120;
            HPS = 30;
            HPA = 50;
            HPB = 80;
        }
        else if (Sts == "Stage3")
        {
            Stagetext.text = "<color=#EC0808>ステージ３</color>";
            TimeS = 45;
            TimeA = 60;
            TimeB = 100;
            HPS = 50;
            HPA = 80;
            HPB = 95;
        }
    }
    void Start()
    {
        // Lower values rank better. Stage1 with StageTime 240 gives 60, which misses S at 50 and
        // meets A at 75.
        float Time_Remain = 300 - TimeManager.StageTime;
        int Damaged = PlayerHP.TotalDamage;
        if (Time_Remain <= TimeS)
        {
            TimerankIM.sprite = S;
        }
        else if (Time_Remain <= TimeA)
        {
            TimerankIM.sprite = A;
        }
        else if (Time_Remain <= TimeB)
        {
            TimerankIM.sprite = B;
        }
        else
        {
            // Only the Image component is destroyed, so no time rank is drawn when the value
            // exceeds TimeB.
            Destroy(TimerankIM);
        }
        // Fewer points of damage rank better. In Stage2, 40 damage misses S at 30 and earns A at
        // 50.
        if (Damaged <= HPS)
        {
            HPrankIM.sprite = S;
        }
        else if (Damaged <= HPA)
        {
            HPrankIM.sprite = A;
        }
        else if (Damaged <= HPB)
        {
            HPrankIM.sprite = B;
        }
        else
        {
            Destroy(HPrankIM);
        }
        // Adding 0.999 before truncation rounds up fractions: 60.2 shows as 61, while exactly 60
        // stays 60.
        Timetext.text = "　たいむ:" + (int)(Time_Remain + 0.999f);
        HPtext.text = "だめーじ:" + Damaged;
        Difftext.text = StageManager.diff.ToString();
    }
    void Update()
    {
    }
}
