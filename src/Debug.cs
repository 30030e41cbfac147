/*
 * A debug console that stays hidden until a key sequence typed from h sets the static isDebug
 * flag. Once the flag is on, hotkeys spawn an enemy, change player HP and invulnerability, load
 * scenes, switch cameras, teleport the player, refill stop time, change the time scale and key
 * bindings, and show the playing track. Inside this class the name Debug means the class itself,
 * so logging has to name UnityEngine.Debug in full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Debug : MonoBehaviour
{
    /// <summary>
    /// Being static, the flag outlives scene loads, so debug mode stays on in every scene once set.
    /// </summary>
    public static bool isDebug;
    [SerializeField] private GameObject Enemy;
    [SerializeField] private GameObject targetCamera;
    [SerializeField] private GameObject mainCamera;
    [SerializeField] private Vector3 Warp;
    [SerializeField] private AudioSource sound;
    [SerializeField] private Text text;
    private PlayerHP HP;
    void Start()
    {
        
    }
    
    void Update()
    {
        // A destroyed PlayerHP compares equal to null under Unity's equality, so after a scene
        // change the reference is looked up again.
        if(HP==null&&GameObject.FindWithTag("Player"))
        {
            HP = GameObject.FindWithTag("Player").GetComponent<PlayerHP>();
        }
        if (Input.GetKeyDown("h"))
        {
            // Every h press starts another sequence watcher, even in debug mode, where the same
            // press also adds HP.
            StartCoroutine(DebugCommand());
            UnityEngine.Debug.Log("h");
        }
        if (isDebug)
        {
            if (Input.GetKeyDown("e"))
            {
                Instantiate(Enemy, new Vector2(20, 10), Quaternion.identity);
            }
            // The player keys do nothing in a scene without a player, such as the title.
            if (Input.GetKeyDown("h") && HP != null)
            {
                // HP rises by 100 and the slider is set to match; nothing here caps it.
                HP.HP += 100;
                HP.HPbar.value = HP.HP;
            }
            if (Input.GetKeyDown("j") && HP != null)
            {
                HP.Damage(100);
            }
            if (Input.GetKeyDown("t"))
            {
                TimeManager.StageTime = 3;
            }
            if (Input.GetKeyDown("c"))
            {
                SceneManager.LoadScene("Result");
            }
            if (Input.GetKeyDown("escape"))
            {

                SceneManager.LoadScene("Title");
            }

            // SceneManager.LoadScene finishes on a later frame, so NowStage is already set when
            // the new scene starts.
            if (Input.GetKeyDown("1"))
            {
                SceneManager.LoadScene("Stage1");
                StageManager.NowStage = "Stage1";
            }
            if (Input.GetKeyDown("2"))
            {
                SceneManager.LoadScene("Stage2");
                StageManager.NowStage = "Stage2";
            }
            if (Input.GetKeyDown("3"))
            {
                SceneManager.LoadScene("Stage3");
                StageManager.NowStage = "Stage3";
            }
            if (Input.GetKeyDown("l"))
            {
                targetCamera.SetActive(true);
                mainCamera.SetActive(false);
            }
            if (Input.GetKeyDown("o"))
            {
                targetCamera.SetActive(false);
                mainCamera.SetActive(true);
            }
            if (Input.GetKeyDown("b") && HP != null)
            {
                GameObject.FindWithTag("Player").transform.position = GameObject.FindWithTag("Bossarea").transform.position;
            }
            if (Input.GetKeyDown("9") && HP != null)
            {
                GameObject.FindWithTag("Player").transform.position = Warp;
            }
            // GetKey holds true while the key is down, so stop time is refilled on every frame
            // Return is held; Timeisstoped must sit on this same object.
            if (Input.GetKey(KeyCode.Return))
            {
                GetComponent<Timeisstoped>().StopTime = GetComponent<Timeisstoped>().StopTimeMax;
            }
            if (Input.GetKeyDown("m"))
            {
                sound.GetComponent<Music>().Play();
            }
            if (Input.GetKeyDown("5"))
            {
                // Each press of 5 or 7 moves the scale by 0.1, and 6 puts it back to 1.
                Time.timeScale -= 0.1f;
                UnityEngine.Debug.Log(Time.timeScale);
            }
            if (Input.GetKeyDown("6"))
            {
                Time.timeScale = 1f;
                UnityEngine.Debug.Log(Time.timeScale);
            }
            if (Input.GetKeyDown("7"))
            {
                Time.timeScale += 0.1f;
                UnityEngine.Debug.Log(Time.timeScale);
            }
            if (text != null)
            {
                text.text = "♪" + StageManager.NowPlaying;
            }
            if (Input.GetKeyDown("s"))
            {
                SetDefault();
            }
            if (Input.GetKeyDown("y"))
            {
                InputSystem.TypeA = !InputSystem.TypeA;
            }
            if(Input.GetKeyDown("n") && HP != null)
            {
                // Pressing n toggles between two states. When hoge is above -0.1 it clears
                // isKnocked, sets hoge to -500 and sets isMuteki. Otherwise it sets hoge back to
                // Mutekijikan.
                if(HP.hoge>-0.1f)
                {
                    HP.isKnocked = false;
                    HP.hoge = -500f;
                    HP.isMuteki = true;
                }
                else
                {
                    HP.hoge = HP.Mutekijikan;
                }
            }
        }
    }

    private IEnumerator DebugCommand()
    {
        bool isWaiting = true;
        while (isWaiting)
        {
            // Each stage yields before reading input, so the key that finished the previous stage
            // is not counted again in the same frame.
            yield return null;
            if (Input.anyKeyDown)
            {
                if (Input.GetKeyDown("i"))
                {
                    UnityEngine.Debug.Log("i");
                    while (isWaiting)
                    {
                        yield return null;
                        if (Input.anyKeyDown)
                        {
                            if (Input.GetKeyDown("i"))
                            {
                                UnityEngine.Debug.Log("i");
                                while (isWaiting)
                                {
                                    yield return null;
                                    if (Input.anyKeyDown)
                                    {
                                        if (Input.GetKeyDown("k"))
                                        {
                                            UnityEngine.Debug.Log("k");
                                            yield return null;
                                            while (isWaiting)
                                            {
                                                yield return null;
                                                if (Input.anyKeyDown)
                                                {
                                                    // After h, i, i, k, each later a toggles isDebug
                                                    // again. Any other key ends the watcher, as at every
                                                    // earlier stage, while frames with no key press just
                                                    // keep waiting.
                                                    if (Input.GetKeyDown("a"))
                                                    {
                                                        UnityEngine.Debug.Log("OK!");
                                                        isDebug = !isDebug;
                                                    }
                                                    else
                                                    {
                                                        isWaiting = false;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            isWaiting = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                isWaiting = false;
                            }
                        }
                    }
                }
                else
                {
                    isWaiting = false;
                }
            }
        }
    }

    private void SetDefault()
    {
        // Resets the bindings to arrows for movement, X to jump, Z to fire, LeftShift for time
        // stop, P to pause, and TypeA on.
        InputSystem.Right = KeyCode.RightArrow;
        InputSystem.Left = KeyCode.LeftArrow;
        InputSystem.Jump = KeyCode.X;
        InputSystem.Fire = KeyCode.Z;
        InputSystem.TimeStop = KeyCode.LeftShift;
        InputSystem.Pause = KeyCode.P;
        InputSystem.TypeA = true;
        UnityEngine.Debug.Log("default");
    }
}
