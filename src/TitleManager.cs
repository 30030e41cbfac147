/*
 * Sets up the title scene. On the first visit of a run an intro video plays and the title appears
 * when it ends; on later visits the title shows at once. The static isfirst records which case
 * applies: FinishPlayingVideo clears it and OmakeManager sets it again. Start also copies the
 * mixer volumes and the current difficulty into the settings sliders, and Update watches two key
 * combinations.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    public static bool isfirst = true;
    [SerializeField]
    private VideoPlayer video;
    [SerializeField]
    private GameObject title;
    [SerializeField]
    private Text debugcheck;
    [SerializeField]
    private AudioMixer audioMixer;
    private float Masvol, BGMvol, SEvol;
    [SerializeField]
    private Slider diff;
    [SerializeField]
    private Slider Mas;
    [SerializeField]
    private Slider BGM;
    [SerializeField]
    private Slider SE;
    [SerializeField]
    private Text difftext;
    void Awake()
    {
        Cursor.visible = true;
        // Only active panels are found, and each is hidden here until the intro or title logic
        // shows one.
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("Panel"))
        {
            a.SetActive(false);
        }
        video.gameObject.SetActive(true);
    }
    void Start()
    {
        if(isfirst)
        {
            
            video.isLooping = true;
            // Because the video loops, loopPointReached fires at the end of the first pass, where
            // the handler stops it.
            video.loopPointReached += FinishPlayingVideo;
        }
        else
        {
            video.Stop();
            title.SetActive(true);
            GameObject.Find("Start").GetComponent<UnityEngine.UI.Button>().Select();
            GameObject.Find("BGM_Nomal").GetComponent<Music>().Play();
        }
        
        // The sliders start at the mixer's present values, which needs the parameters exposed
        // under these names.
        audioMixer.GetFloat("Mastervol",out Masvol);
        audioMixer.GetFloat("BGMvol", out BGMvol);
        audioMixer.GetFloat("SEvol", out SEvol);

        Mas.value = Masvol;
        BGM.value = BGMvol;
        SE.value = SEvol;

        difftext.text = StageManager.diff.ToString();
        // This is the inverse of the cast in ButtonFunction.Diffculity_change.
        diff.value = (float)StageManager.diff;
    }

    void Update()
    {
        // Holding h, i and k and pressing a toggles Debug.isDebug, which also runs the video at
        // ten times speed.
        if (Input.GetKey("h") && Input.GetKey("i") && Input.GetKey("k") && Input.GetKeyDown("a"))
        {
            Debug.isDebug = !Debug.isDebug;
        }

        // Holding s and t and pressing 3, without r, loads Stage3 and records it in NowStage for
        // the next-stage flow.
        if(Input.GetKey("s") && Input.GetKey("t") && Input.GetKeyDown("3")  && !Input.GetKey("r"))
        {
            SceneManager.LoadScene("Stage3");
            StageManager.NowStage = "Stage3";
            UnityEngine.Debug.Log("3");
        }

        if (Debug.isDebug)
        {
            debugcheck.gameObject.SetActive(true);
            video.playbackSpeed = 10;
        }else
        {
            debugcheck.gameObject.SetActive(false);
            video.playbackSpeed = 1;
        }
    }

    public void FinishPlayingVideo(VideoPlayer vp)
    {
        video.Stop();
        title.SetActive(true);
        GameObject.Find("Start").GetComponent<UnityEngine.UI.Button>().Select();
        GameObject.Find("BGM_Nomal").GetComponent<Music>().Play();
        isfirst = false;
    }
}
