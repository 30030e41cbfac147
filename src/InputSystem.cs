/*
 * Holds the player's key bindings in static fields, so they survive scene loads and gameplay code
 * such as Timeisstoped reads them directly; a config screen shows and changes them. FirstSet makes
 * the defaults apply only on the first Start of a run, and later instances just redraw the labels.
 * Rebinding runs as a coroutine that waits for the next key press, and isChanging lets only one
 * rebind run at a time. The label slots in T are indexed 0 Jump, 1 Fire, 2 TimeStop, matching the
 * switch in Change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InputSystem : MonoBehaviour
{
    public static KeyCode Right;
    public static KeyCode Left;
    public static KeyCode Jump;
    public static KeyCode Fire;
    public static KeyCode TimeStop;
    public static KeyCode Pause;
    /// <summary>
    /// True selects toggle-style time stop in Timeisstoped, where one press stops and the next
    /// resumes. False selects hold-to-stop.
    /// </summary>
    public static bool TypeA = true;
    public static bool FirstSet = false;


    [SerializeField]
    private GameObject MoveT;
    [SerializeField]
    private GameObject TypeT;
    [SerializeField]
    private Text[] T;
    private Text mt;
    private Text tt;
    private bool isChanging;

    /// <summary>
    /// Uses mt and tt, so it must run after Start has fetched them.
    /// </summary>
    public void SetDefault()
    {
        Right = KeyCode.RightArrow;
        Left = KeyCode.LeftArrow;
        Jump = KeyCode.X;
        Fire = KeyCode.Z;
        TimeStop = KeyCode.LeftShift;
        Pause = KeyCode.P;


        TextUpdate(0, Jump);
        TextUpdate(1, Fire);
        TextUpdate(2, TimeStop);

        mt.text = "←,→";
        TypeA = true;
        tt.text = "A";
        UnityEngine.Debug.Log("default");
    }


    void Start()
    {
        mt = MoveT.GetComponent<Text>();
        tt = TypeT.GetComponent<Text>();
        UnityEngine.Debug.Log(FirstSet);
        if(!FirstSet)
        {
            SetDefault();
            FirstSet = true;
        }
        TextUpdate(0, Jump);
        TextUpdate(1, Fire);
        TextUpdate(2, TimeStop);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Right wins when both keys are held. The result is 1 for Right, -1 for Left alone and 0 for
    /// neither.
    /// </summary>
    public static float GetAxis()
    {
        float o = 0;
        if(Input.GetKey(Right))
        {
            o = 1;
        }else if(Input.GetKey(Left))
        {
            o = -1;
        }
        return o;
    }

    public void KeyChange(int Num)
    {
        if(!isChanging)
        {
            StartCoroutine(Change(Num));
        }
    }

    private IEnumerator Change(int Num)
    {
        isChanging = true;
        // Waits one frame so the press that started the rebind isn't taken as the new key.
        yield return null;
        bool changed = false;

        TextNull(Num);

        while (!changed)
        {
            if(Input.anyKeyDown)
            {
                // Scans every KeyCode each frame. The changed flag keeps only the first match when
                // several keys go down together.
                foreach (KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
                {
                    // Escape, P and R can never be bound.
                    if(Input.GetKeyDown(code) && changed == false && code != KeyCode.Escape && code != KeyCode.P && code != KeyCode.R)
                    {
                        UnityEngine.Debug.Log(code);
                        changed = true;
                        switch (Num)
                        {
                            case 0:
                                Jump = code;
                                TextUpdate(Num, code);
                                break;
                            case 1:
                                Fire = code;
                                TextUpdate(Num, code);
                                break;
                            case 2:
                                TimeStop = code;
                                TextUpdate(Num, code);
                                break;
                            default:
                                UnityEngine.Debug.Log("default");
                                break;
                        }
                    }
                }
            }
            yield return null;
        }
        // One more frame passes before isChanging clears, so the same press can't start another
        // rebind at once.
        yield return null;
        isChanging = false;
        UnityEngine.Debug.Log("Changed");
    }

    public void MoveChange()
    {
        // The current Right key decides the toggle: arrow keys switch to A/D, and anything else
        // switches back to the arrows.
        if(Right == KeyCode.RightArrow)
        {
            Right = KeyCode.D;
            Left = KeyCode.A;
            mt.text = "A,D";
        }else
        {
            Right = KeyCode.RightArrow;
            Left = KeyCode.LeftArrow;
            mt.text = "←,→";
        }
    }

    public void TypeChange()
    {
        if(!TypeA)
        {
            TypeA = true;
            tt.text = "A";
        }else
        {
            TypeA = false;
            tt.text = "B";
        }
    }

    private void TextUpdate(int Num,KeyCode code)
    {
        T[Num].text = code.ToString();
    }
    private void TextNull(int Num)
    {
        T[Num].text = "";
    }
}
