/*
 * Starts the third boss encounter the first time the player enters this trigger. It freezes the
 * encounter with BossEnter, turns off time stopping, swaps cameras and music, spawns the boss,
 * walls in the arena and fills the boss HP bar. BossStartCR runs these steps in order and yields
 * on each sub-coroutine. Only at the end does it clear BossEnter, which Boss3.Update checks before
 * attacking, and re-enable the time-stop component. The boss is parented to this object, so
 * Boss3's random warps are measured from here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss3_starter : MonoBehaviour
{
    public bool inBoss;
    public bool BossEnter;

    public Material mat;

    [SerializeField] GameObject Boss;
    [SerializeField] GameObject Kabe_yoko;
    [SerializeField] GameObject Kabe_tate;
    [SerializeField] GameObject targetCamera;
    [SerializeField] GameObject mainCamera;
    [SerializeField] Vector3 FirstPoint;
    [SerializeField] Slider BossHPbar;
    [SerializeField] float EnterSpeed;
    [SerializeField] float barSpeed;
    /// <summary>
    /// Bar width per point of boss HP; for example, 10 per point with 20 HP gives a bar 200 wide.
    /// </summary>
    [SerializeField] float WidthperHP;
    Player Player;
    Timeisstoped ts;
    /// <summary>
    /// Public so that Boss3 can set its Event flag during the death sequence.
    /// </summary>
    [HideInInspector] public TimeManager tm;
    [SerializeField] AudioClip BossEnterSE;
    [SerializeField] Text Bosstext;

    void Start()
    {
        Player = GameObject.Find("player_stand").GetComponent<Player>();
        ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        tm = GameObject.Find("MasterObject").GetComponent<TimeManager>();
        BossHPbar.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // inBoss stays set, so walking out and back in starts nothing again.
        if (other.tag == "Player" && !inBoss)
        {
            BossEnter = true;
            Player.BossEnter = true;
            inBoss = true;
            tm.Event = true;
            // Time is resumed and the stop shader's threshold cleared before the time-stop
            // component is disabled, so the entrance does not start in stopped time.
            ts.stopped = false;
            mat.SetFloat("_Threshold", 0f);
            ts.enabled = false;
            targetCamera.SetActive(true);
            mainCamera.SetActive(false);
            // Stops the track that StageManager.NowPlaying names, so an object with that name has
            // to exist.
            GameObject.Find(StageManager.NowPlaying).GetComponent<AudioSource>().Stop();
            StartCoroutine(BossStartCR());
            GetComponent<AudioSource>().PlayOneShot(BossEnterSE);
        }
    }

    private IEnumerator BossStartCR()
    {
        GameObject boss = Instantiate(Boss, transform.position + FirstPoint + new Vector3(0, 0, 0), Quaternion.identity);

        yield return new WaitForSeconds(1f);

        // Side walls 245 units left and right and a ceiling 145 units up enclose the ±240 by 120
        // range that Boss3 warps within.
        Instantiate(Kabe_tate, new Vector3(transform.position.x + 245, transform.position.y, 0), Quaternion.identity);
        Instantiate(Kabe_tate, new Vector3(transform.position.x - 245, transform.position.y, 0), Quaternion.identity);
        Instantiate(Kabe_yoko, new Vector3(transform.position.x, transform.position.y + 145, 0), Quaternion.identity);

        //タグを変更
        boss.tag = "Boss";
        boss.transform.parent = transform;
        float bossTargetPositionX = transform.position.x + FirstPoint.x;

        yield return StartCoroutine(BossEnterCR(boss, bossTargetPositionX));

        // The bar's maximum and width both come from the boss's starting HP, which Boss3 lowers on
        // each hit.
        BossHPbar.maxValue = boss.GetComponent<Boss3>().EnemyHP;
        BossHPbar.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(WidthperHP * boss.GetComponent<Boss3>().EnemyHP, BossHPbar.gameObject.GetComponent<RectTransform>().sizeDelta.y);

        BossHPbar.gameObject.SetActive(true);
        yield return StartCoroutine(BossHPbarEnterCR());
		// The two-line text shows only until BossTextCR sets the static Boss3Entered flag, so
		// later entries skip it.
		if (StageManager.Boss3Entered == false)
		{
            yield return StartCoroutine(BossTextCR());
		}
        // Clearing these flags lets Boss3.Update start running its attacks.
        BossEnter = false;
        Player.BossEnter = false;
        tm.Event = false;

        ts.enabled = true;

        // If BGM_Boss has a Music component, the track plays through it. Otherwise its AudioSource
        // plays and NowPlaying is set to it, so the stop on the next entry finds it.
        if (GameObject.Find("BGM_Boss").GetComponent<Music>())
        {
            GameObject.Find("BGM_Boss").GetComponent<Music>().Play();
        }
        else
        {
            GameObject.Find("BGM_Boss").GetComponent<AudioSource>().Play();
            StageManager.NowPlaying = "BGM_Boss";
        }
    }

    /// <summary>
    /// Moves the boss left at EnterSpeed units per second while its x is greater than posX, then
    /// pauses 0.5 s.
    /// </summary>
    private IEnumerator BossEnterCR(GameObject boss, float posX)
    {
        while (boss.transform.position.x > posX)
        {
            boss.transform.Translate(EnterSpeed * Time.deltaTime * (-1), 0, 0);
            yield return null;
        }
        UnityEngine.Debug.Log(boss.transform.position.x > posX);
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator BossHPbarEnterCR()
    {
        // Raises the bar at barSpeed per second, then snaps it to the maximum to cancel any
        // overshoot; for example, a maximum of 20 at speed 10 takes about 2 s.
        while (BossHPbar.value < BossHPbar.maxValue)
        {
            BossHPbar.value += barSpeed * Time.deltaTime;
            yield return null;
        }
        BossHPbar.value = BossHPbar.maxValue;

        yield return new WaitForSeconds(1f);
    }

    private IEnumerator BossTextCR()
    {
        Bosstext.gameObject.SetActive(true);
        Bosstext.text = "『しゅくだいを　やるとき　さいきょうの　てきは……";

        yield return new WaitForSeconds(2f);

        Bosstext.gameObject.SetActive(false);
        Bosstext.gameObject.SetActive(true);
        Bosstext.text = "もちろん……じぶんじしん……!!!!!!』";

        yield return new WaitForSeconds(2f);

        Bosstext.gameObject.SetActive(false);
        StageManager.Boss3Entered = true;
    }
}
