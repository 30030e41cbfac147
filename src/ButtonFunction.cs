/*
 * Drives the menu UI: switching among objects tagged "Panel", opening the settings and config
 * overlays, choosing difficulty and leaving for stage scenes. The stage choice travels through the
 * static StageManager.NowStage. StageSelect records it, and StageEnter or the "NextStage" branch
 * reads it to load the scene of that name. Each panel switch moves keyboard focus to the
 * FirstSelection of the panel's ButtonSelectOnKeyboard, so every panel passed in needs that
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonFunction : MonoBehaviour
{
    [SerializeField]
    private GameObject titlepanel;
    [SerializeField]
    private GameObject startpanel;
    [SerializeField]
    private GameObject settingpanel;
    [SerializeField]
    private GameObject configpanel;
    [SerializeField]
    private AudioClip StageEnterSE;
    [SerializeField]
    private Text difftext;
    [SerializeField]
    private Slider diffslider;

    public void SceneChange(string s)
    {
        // "Stage" enters the stage already stored in NowStage. "NextStage" advances
        // Stage1→Stage2→Stage3→Omake, and any other current value goes back to Title. Any other
        // string is loaded directly as a scene name.
        if (s == "Stage")
        {
            StartCoroutine(StageEnter());
        }else if(s == "NextStage")
        {
            PlayerHP.TotalDamage = 0;
            switch(StageManager.NowStage)
            {
                case "Stage1":
                    StageManager.NowStage = "Stage2";
                    StartCoroutine(StageEnter());
                    break;
                case "Stage2":
                    StageManager.NowStage = "Stage3";
                    StartCoroutine(StageEnter());
                    break;
                case "Stage3":
                    StageManager.NowStage = "Omake";
                    SceneManager.LoadScene("Omake");
                    break;
                default:
                    SceneManager.LoadScene("Title");
                    break;

            }
        }
        else
        {
            SceneManager.LoadScene(s);
        }
    }
    IEnumerator StageEnter()
    {
        // Locks every active panel during the 0.8 s delay so that a second press can't start
        // another load.
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("Panel"))
        {
            a.GetComponent<CanvasGroup>().interactable = false;
        }
        PlayerHP.TotalDamage = 0;
        GetComponent<AudioSource>().PlayOneShot(StageEnterSE);
        yield return new WaitForSeconds(0.8f);
        SceneManager.LoadScene(StageManager.NowStage);
    }

    public void StageSelect(string stage)
    {
        StageManager.NowStage = stage;
        PanelChange(startpanel);
    }
    public void PanelChange(GameObject panelname)
    {
        // Focus is cleared first, so nothing stays selected on a panel that is about to be hidden.
        EventSystem.current.SetSelectedGameObject(null);
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("Panel"))
        {
            a.SetActive(false);
        }
        panelname.SetActive(true);
        // Needs a ButtonSelectOnKeyboard with FirstSelection set on the target panel.
        EventSystem.current.SetSelectedGameObject(panelname.GetComponent<ButtonSelectOnKeyboard>().FirstSelection.gameObject);
    }

    public void OpenSettings(bool a)
    {
        settingpanel.SetActive(a);
        // The title panel stays visible under the settings overlay but takes no input until the
        // overlay closes.
        titlepanel.GetComponent<CanvasGroup>().interactable = !a;
        if (a)
        {
            EventSystem.current.SetSelectedGameObject(settingpanel.GetComponent<ButtonSelectOnKeyboard>().FirstSelection.gameObject);
        }else
        {
            EventSystem.current.SetSelectedGameObject(GameObject.Find("TitleScene").GetComponent<ButtonSelectOnKeyboard>().FirstSelection.gameObject);
        }
    }

    public void OpenConfig(bool a)
    {
        settingpanel.SetActive(!a);
        configpanel.SetActive(a);
        if (a)
        {
            EventSystem.current.SetSelectedGameObject(configpanel.GetComponent<ButtonSelectOnKeyboard>().FirstSelection.gameObject);
        }else
        {
            // Settings was reactivated just above, which lets GameObject.Find, which only returns
            // active objects, locate it by name.
            EventSystem.current.SetSelectedGameObject(GameObject.Find(settingpanel.name).GetComponent<ButtonSelectOnKeyboard>().FirstSelection.gameObject);

        }
    }

    public void EndGame()
    {
        Application.Quit();
    }

    public void Diffculity_change(float n)
    {
        // The slider value maps onto Diff by declaration order: 0 Easy, 1 Nomal, 2 Hard, 3 Extra.
        StageManager.diff = (Diff)n;
        // Extra sticks only while e, t and r are all held. Otherwise a value of 3 becomes Hard and
        // the slider is pushed back to 2.
        if(!(Input.GetKey("e") && Input.GetKey("t") && Input.GetKey("r")) && StageManager.diff == Diff.Extra)
        {
            StageManager.diff = Diff.Hard;
            diffslider.value = (float)Diff.Hard;
        }

        difftext.text = StageManager.diff.ToString();
        if (StageManager.diff == Diff.Extra)
        {
            // Extra is shown in red, and every other level in white.
            difftext.color = new Color(1, 0, 0, 1);
        }else
        {
            difftext.color = new Color(1, 1, 1, 1);
        }
    }
}
