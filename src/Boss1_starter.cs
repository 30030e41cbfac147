/*
 * Starts the boss fight the first time the player touches this trigger. It ends any time stop and
 * disables stopping, switches cameras, clears enemies and stops the current music. A coroutine
 * chain then builds the arena walls, slides the boss in, fills its HP bar, shows the text once per
 * run, and finally hands control back and starts the boss music. BossEnter stays true for the
 * whole intro, and Boss1 reads it to stay idle. tm is public so Boss1 can raise the event flag on
 * death.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Boss1_starter : MonoBehaviour
{
    public bool inBoss;
    public bool BossEnter;
    public Material mat;

    //外部から触る
    private Player Player;

    //中から触る
    [SerializeField]
    private GameObject Boss;
    [SerializeField]
    private GameObject Kabe_yoko;
    [SerializeField]
    private GameObject Kabe_tate;
    [SerializeField]
    private GameObject targetCamera;
    [SerializeField]
    private GameObject mainCamera;
    [SerializeField]
    private Vector3 FirstPoint;
    [SerializeField]
    private Slider BossHPbar;
    [SerializeField]
    private float EnterSpeed;
    [SerializeField]
    private float barSpeed;
    [SerializeField]
    private float WidthperHP;
    private Timeisstoped ts;
    [HideInInspector]
    public TimeManager tm;

    [SerializeField]
    private AudioClip BossEnterSE;
    [SerializeField]
    private Text Bosstext;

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

            // Any running time stop is ended, the material threshold is reset and Timeisstoped is
            // disabled, so time cannot be stopped until BossStartCR enables it again.
            ts.stopped = false;
            mat.SetFloat("_Threshold", 0f);
            ts.enabled = false;
            targetCamera.SetActive(true);
            mainCamera.SetActive(false);

            var objs = GameObject.FindGameObjectsWithTag("enemy");
            foreach (var obj in objs)
            {
                Destroy(obj);
            }
            // NowPlaying holds the name of the object whose AudioSource is sounding, as BGMLooper
            // writes it.
            GameObject.Find(StageManager.NowPlaying).GetComponent<AudioSource>().Stop();

            StartCoroutine(BossStartCR());

            GetComponent<AudioSource>().PlayOneShot(BossEnterSE);
        }
    }

    IEnumerator BossStartCR()
    {
        yield return new WaitForSeconds(2f);

        //壁生成
        Instantiate(Kabe_tate, new Vector3(transform.position.x + 240, transform.position.y, 0), Quaternion.identity);
        // Side walls 240 units either side of this trigger and one wall 135 units above close the
        // arena. The boss appears 200 units to the right of its resting point, which is FirstPoint
        // from here.
        Instantiate(Kabe_tate, new Vector3(transform.position.x - 240, transform.position.y, 0), Quaternion.identity);
        Instantiate(Kabe_yoko, new Vector3(transform.position.x, transform.position.y + 135, 0), Quaternion.identity);
        var boss = Instantiate(Boss, transform.position + FirstPoint + new Vector3(200, 0, 0), Quaternion.identity);

        // Only x is tracked, because BossEnterCR slides the boss left until it passes this x.
        float posX = transform.position.x + FirstPoint.x;
        yield return StartCoroutine(BossEnterCR(boss, posX));
        BossHPbar.maxValue = boss.GetComponent<Boss1>().EnemyHP;
        // The bar's width scales with the boss's HP: a WidthperHP of 20 and 10 HP give a bar 200
        // wide.
        BossHPbar.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(WidthperHP * (boss.GetComponent<Boss1>().EnemyHP), BossHPbar.gameObject.GetComponent<RectTransform>().sizeDelta.y);
        BossHPbar.gameObject.SetActive(true);
        yield return StartCoroutine(BossHPbarEnterCR());

        // Boss1Entered is static and is set at the end of BossTextCR, so the text shows only on
        // the first entry while it stays true.
        if (StageManager.Boss1Entered == false)
        {
            yield return StartCoroutine(BossTextCR());
        }

        BossEnter = false;
        Player.BossEnter = false;
        tm.Event = false;
        ts.enabled = true;
        // Prefers a Music component on BGM_Boss; otherwise it plays that object's AudioSource and
        // records it as NowPlaying itself.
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

    IEnumerator BossEnterCR(GameObject boss, float posX)
    {
        // The boss can overshoot by one frame's step: an EnterSpeed of 100 at 60 fps moves it
        // about 1.7 units per frame.
        while (boss.transform.position.x > posX)
        {
            boss.transform.Translate(EnterSpeed * Time.deltaTime * -1f, 0, 0);
            yield return null;
        }

        UnityEngine.Debug.Log(boss.transform.position.x > posX);

        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator BossHPbarEnterCR()
    {
        // The bar counts up from its current value at barSpeed per second, and the assignment
        // after the loop makes it end exactly full.
        while (BossHPbar.value < BossHPbar.maxValue)
        {
            BossHPbar.value += barSpeed * Time.deltaTime;
            yield return null;
        }

        BossHPbar.value = BossHPbar.maxValue;
        yield return new WaitForSeconds(1f);
    }

    IEnumerator BossTextCR()
    {
        Bosstext.gameObject.SetActive(true);
        Bosstext.text = "「てん\u3000P\u3000の\u3000いちをもとめよ!!!!」";
        yield return new WaitForSeconds(2f);

        Bosstext.gameObject.SetActive(false);
        StageManager.Boss1Entered = true;
    }
}
