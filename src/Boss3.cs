/*
 * Runs the third boss fight. Start finds the player, the time-stop controller and the boss-area
 * starter, then starts the attack coroutines; each coroutine waits on its own timer field. Update
 * advances those timers through AttackUpdate only when the entrance is over, time is running and
 * HP remains, and it sets the oko and gekioko flags as HP falls, which speed up attacks or add new
 * ones. Weapon hits lower HP, update the boss HP slider and recharge stop time, and the last hit
 * plays the death sequence before loading the Result scene. The current Attack2 loop is kept in
 * nowAttack2 so Attack0 and Attack3 can stop and restart it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss3 : MonoBehaviour
{
    [HeaderAttribute("この敵のHP")]
    public int EnemyHP;
    [HeaderAttribute("接触時に自機に与えるダメージ")]
    public int Damage;
    [HeaderAttribute("素点")]
    public int Score;

    bool Saisho = true;

	Boss3_starter bs;

    [SerializeField] private float ExitSpeed;
    [SerializeField] private float posY;
    [SerializeField] private AudioClip Attack1SE;
    [SerializeField] private AudioClip Attack2SE;
    [SerializeField] private AudioClip Attack3SE;
    [SerializeField] private AudioClip DamageSE;
    [SerializeField] private AudioClip DestroySE;
    GameObject Player;
    PlayerHP PsHP;
    Rigidbody2D rb;
    Timeisstoped ts;

    [SerializeField] private float Attack1Wait;
    [SerializeField] private float Attack2Wait;
    [SerializeField] private float Attack3Wait;
    [SerializeField] private GameObject Tama;
    [SerializeField] private GameObject Missile;
    [SerializeField] private GameObject Weapon;
    [SerializeField] private GameObject Me;
    [SerializeField] private Material mat;

    float time;

    /// <summary>
    /// Angle in degrees that Attack2 hands to each Tama. It grows by 10 per volley, so shots sweep
    /// around the boss and complete a full turn every 36 volleys.
    /// </summary>
    private float theta = 0f;
    /// <summary>
    /// These five counters count seconds only through AttackUpdate. Attack1 to Attack4 each wait
    /// until their counter passes a mark and then reset it; Attack0 runs once and never resets its
    /// counter.
    /// </summary>
    [SerializeField] private float Attack0timer;
    [SerializeField] private float Attack1timer;
    [SerializeField] private float Attack2timer;
    [SerializeField] private float Attack3timer;
    [SerializeField] private float Attack4timer;
    /// <summary>
    /// Set by Update while HP is 4 to 10. It adds side shots to Attack2 and shortens Attack1's
    /// wait. Attack4 clears it, and at HP 3 or below Update no longer sets it.
    /// </summary>
    bool oko;
    /// <summary>
    /// Set once HP is 3 or less. It makes AttackUpdate start Attack4 and makes every later damage
    /// hit warp the boss.
    /// </summary>
    bool gekioko;
    /// <summary>
    /// Guards AttackUpdate so that Attack4 starts only once.
    /// </summary>
    bool Attackplus;

    float minSpeed;
    float maxSpeed;

    float Omega;

    float moveTime;

    /// <summary>
    /// True when the player is to the right. The slash code uses it to choose which side the weapon
    /// spawns on.
    /// </summary>
    bool isRight;

    Vector2 nowpos;

    // The running Attack2 loop, so that StopCoroutine stops that very one.
    IEnumerator nowAttack2;

    void Start()
    {
            // Each Find and FindWithTag here must locate its object, because GetComponent is
            // called on the result at once. The coroutines started below stay idle until
            // AttackUpdate moves their timers.
            Player = GameObject.FindWithTag("Player");
            PsHP = Player.GetComponent<PlayerHP>();
            rb = GetComponent<Rigidbody2D>();
            ts = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
            bs = GameObject.FindWithTag("Bossarea").GetComponent<Boss3_starter>();
            StartCoroutine(Attack0());
            StartCoroutine(Attack1());
            StartCoroutine(nowAttack2 = Attack2());
            StartCoroutine(Attack3());
            nowpos = transform.position;

    }

    void Update()
    {
        // Nothing runs during the starter's entrance, while time is stopped, or after death, so
        // the attack timers and the facing freeze in all three cases.
        if (!bs.BossEnter && !ts.stopped && EnemyHP > 0)
        {
            AttackUpdate();
            MoveUpdate();
            // Example: at 10 HP oko turns on. At 3 HP gekioko turns on, and oko keeps its value
            // until Attack4 clears it.
            if (EnemyHP <= 10 && EnemyHP > 3)
            {
                oko = true;
            }
            if(EnemyHP <= 3)
            {
                gekioko = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }
        // A weapon hit during stopped time does no damage. Instead the boss warps to a random
        // point, and the -100 floor lets it land well below the arena centre.
        if (col.tag == "Weapon")
        {
            if (ts.stopped)
            {
                StartCoroutine(WarpRandom(-100f));
            }
            else if (EnemyHP > 0)
            {
                // Each hit removes exactly one HP, whatever the weapon.
                EnemyHP--;
                StartCoroutine(DamageEffect());
                // The slider is found by name on every hit. The starter set its maxValue to the
                // boss's starting HP.
                GameObject.Find("BossHPbar").GetComponent<Slider>().value = EnemyHP;

                if (!ts.stopped)
                {
                    // Each damaging hit adds Recharge to the stop time the player has available.
                    ts.StopTime += ts.Recharge;
                }
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Contact damage repeats on every physics step that the overlap lasts, not only on the
        // first touch.
        if (col.tag == "Player" && !ts.stopped)
        {
            PsHP.Damage(Damage);
        }
    }

    void AttackUpdate()
    {
        if (!ts.stopped)
        {
            Attack0timer = Attack0timer + Time.deltaTime;
            Attack1timer = Attack1timer + Time.deltaTime;
            Attack2timer = Attack2timer + Time.deltaTime;
            Attack3timer = Attack3timer + Time.deltaTime;
            Attack4timer = Attack4timer + Time.deltaTime;
        }

        // Attack4 starts on the first frame after gekioko becomes set.
        if (gekioko && Attackplus == false)
        {
            StartCoroutine(Attack4());
            Attackplus = true;
            UnityEngine.Debug.Log("怒った");
        }
    }

    void MoveUpdate()
    {
        moveTime = moveTime + Time.deltaTime;
        if (moveTime >= 2f)
        {
            moveTime = 0f;
        }

        // Turns the sprite toward the player. flipX is set when the player is to the right, and
        // isRight records the same fact for the slash direction.
        if (Player.transform.position.x - transform.position.x > 0f)
        {
            GetComponent<SpriteRenderer>().flipX = true;
            isRight = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = false;
            isRight = false;
        }
    }

    /// <summary>
    /// Missile barrage: once Attack1timer passes Attack1Wait, it fires 13 missiles, one every 0.1 ×
    /// Attack1Wait. They start at x offsets from 240 down to -240 in steps of 40, 120 above the
    /// arena centre, and each is turned -90 degrees.
    /// </summary>
    IEnumerator Attack1()
    {
        while (true)
        {
            while (Attack1timer <= Attack1Wait)
            {
                yield return null;
            }

            for (int i = 0; i <= 12; i++)
            {
                // Example: with Attack1Wait 2, missile i appears when the timer passes 2 + 0.2i,
                // so the last one (i = 12) appears at 4.4 s.
                while (Attack1timer <= (1f + i * 0.1f) * Attack1Wait)
                {
                    yield return null;
                }
                Instantiate(Missile, bs.gameObject.transform.position + new Vector3(240 - i * 40, 120, 0), Quaternion.identity).transform.Rotate(0f, 0f, -90f);
                GetComponent<AudioSource>().PlayOneShot(Attack1SE);
            }
            // In oko the wait shrinks by 10% after each barrage while it is still 0.5 or more, so
            // it ends between 0.45 and 0.5.
            if (oko && Attack1Wait >= 0.5f)
            {
                Attack1Wait = Attack1Wait * 0.9f;
            }

            Attack1timer = 0;
        }
    }

    IEnumerator Attack2()
    {
        while (true)
        {
            while (Attack2timer <= Attack2Wait)
            {
                yield return null;
            }
            // The shot starts at the boss and flies out at angle theta. Tama later turns it toward
            // the player.
            GameObject shot = Instantiate(Tama, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
            shot.GetComponent<Tama>().theta = theta;
            GetComponent<AudioSource>().PlayOneShot(Attack2SE);
            Attack2timer = 0;

            // In oko two more shots leave 120 degrees to either side, giving three evenly spaced
            // shots. The timer restarts at a fifth of the wait, so the next volley comes after 80%
            // of it; for example, a wait of 1 gives a volley every 0.8 s.
            if (oko)
            {
                GameObject shotPlus = Instantiate(Tama, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
                GameObject shotMinus = Instantiate(Tama, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
                shotPlus.GetComponent<Tama>().theta = theta + 120f;
                shotMinus.GetComponent<Tama>().theta = theta - 120f;
                GetComponent<AudioSource>().PlayOneShot(Attack2SE);
                Attack2timer = (Attack2Wait / 5);
            }
            theta = theta + 10f;
        }
    }

    /// <summary>
    /// Repeating warp slash, with its steps timed by Attack3timer beyond Attack3Wait: _Threshold
    /// rises at once, the warp animation starts 0.1 s later, the jump happens at 0.2 s and the
    /// weapon spawns at 0.5 s.
    /// </summary>
    IEnumerator Attack3()
    {
        while (true)
        {
			while (Attack3timer <= Attack3Wait)
            {
                yield return null;
            }
			// No shots during the warp: the running Attack2 loop stops until the slash.
			StopCoroutine(nowAttack2);
			mat.SetFloat("_Threshold", 1f);

			while (Attack3timer <= Attack3Wait + 0.1f)
            {
                yield return null;
            }
            GetComponent<Animator>().Play("Base Layer.boss3_warp");

			while (Attack3timer <= Attack3Wait + 0.2f)
            {
                yield return null;
            }
            // The boss lands 30 units from the player on the side opposite the player's isRight,
            // and 24 units above.
            if (Player.GetComponent<Player>().isRight == true)
            {
                transform.position = Player.transform.position + new Vector3(-30f, 24f, 0f);
            }
            else
            {
                transform.position = Player.transform.position + new Vector3(30f, 24f, 0f);
            }
            GetComponent<Animator>().Play("Base Layer.boss3_wait");
            nowpos = transform.position;

			while (Attack3timer <= Attack3Wait + 0.5f)
            {
                yield return null;
            }
            // This uses the boss's own isRight from MoveUpdate, so the slash points at the player.
            // The weapon is placed 2 units that way and 10 down, rotated 180 degrees when it faces
            // left, and parented so it moves with the boss.
            if (isRight == true)
            {
                Instantiate(Weapon, new Vector3(transform.position.x + 2f, transform.position.y - 10f, -1f), Quaternion.identity).transform.parent = transform;
            }
            else
            {
                GameObject Wpn = Instantiate(Weapon, new Vector3(transform.position.x - 2f, transform.position.y - 10f, -1f), Quaternion.identity);
                Wpn.transform.Rotate(0f, 0f, 180f);
                Wpn.transform.parent = transform;
            }
            GetComponent<AudioSource>().PlayOneShot(Attack3SE);
			mat.SetFloat("_Threshold", 0f);
		    // Shooting starts again, one Attack2 loop at a time.
		    StartCoroutine(nowAttack2 = Attack2());	
            // Resetting here starts the next Attack3Wait count, and the restarted Attack2 fires
            // during it.
            Attack3timer = 0;
        }
    }

    /// <summary>
    /// Opening warp slash that runs once from Start. It repeats Attack3's warp and slash at
    /// Attack0timer marks of 0.01, 0.12 and 0.4 s, but raises _Threshold at the jump instead of
    /// first.
    /// </summary>
    IEnumerator Attack0()
    {
        StopCoroutine(Attack2());

        while (Attack0timer <= 0.01f)
        {
            yield return null;
        }
        GetComponent<Animator>().Play("Base Layer.boss3_warp");

        while (Attack0timer <= 0.12f)
        {
            yield return null;
        }
		mat.SetFloat("_Threshold", 1f);
        if (Player.GetComponent<Player>().isRight == true)
        {
            transform.position = Player.transform.position + new Vector3(-30f, 24f, 0f);
        }
        else
        {
            transform.position = Player.transform.position + new Vector3(30f, 24f, 0f);
        }
        GetComponent<Animator>().Play("Base Layer.boss3_wait");
        nowpos = transform.position;

        while (Attack0timer <= 0.4f)
        {
            yield return null;
        }
        if (isRight == true)
        {
            Instantiate(Weapon, new Vector3(transform.position.x + 2f, transform.position.y - 10f, -1f), Quaternion.identity).transform.parent = transform;           
        }
        else
        {
            GameObject Wpn = Instantiate(Weapon, new Vector3(transform.position.x - 2f, transform.position.y - 10f, -1f), Quaternion.identity);
            Wpn.transform.Rotate(0f, 0f, 180f);
            Wpn.transform.parent = transform;
        }
        GetComponent<AudioSource>().PlayOneShot(Attack3SE);
		mat.SetFloat("_Threshold", 0f);
		// The loop that Start began gives way to this one, so one Attack2 loop runs.
		StopCoroutine(nowAttack2);
		StartCoroutine(nowAttack2 = Attack2());
	}

    /// <summary>
    /// Final phase. It warps the boss, clears oko and fixes Attack2Wait at 2 and Attack3Wait at
    /// 3.5. Setting Attack2timer to 1 makes the next shot come 1 s later, and setting Attack3timer
    /// to -0.3 puts the next warp 3.8 s away.
    /// </summary>
    IEnumerator Attack4()
    {
        StartCoroutine(WarpRandom(20f));
        oko = false;
        Attack2timer = 1f;
        Attack2Wait = 2f;
        Attack3timer = -0.3f;
        Attack3Wait = 3.5f;
        while (true)
        {
            Attack4timer = 0f;
            // Every 4 s of Attack4timer it spawns three Me objects at random integer offsets of up
            // to 240 sideways and 100 up or down from the arena centre.
            Instantiate(Me, transform.parent.position + new Vector3(Random.Range(-240, 240), Random.Range(-100, 100), 0f), Quaternion.identity);
            Instantiate(Me, transform.parent.position + new Vector3(Random.Range(-240, 240), Random.Range(-100, 100), 0f), Quaternion.identity);
            Instantiate(Me, transform.parent.position + new Vector3(Random.Range(-240, 240), Random.Range(-100, 100), 0f), Quaternion.identity);
            while (Attack4timer <= 4f)
            {
                yield return null;
            }
        }
    }

    IEnumerator StageClearCR()
    {
        // Stops the player with BossEnter and bossXpos, waits for the death sequence, then loads
        // Result through FadeManager.
        Player player = Player.GetComponent<Player>();
        player.BossEnter = true;
        player.bossXpos = -3000;

        // Yielding on the started coroutine holds the scene change until the 3.2 s death animation
        // has finished.
        yield return StartCoroutine(BossExitCR());

        FadeManager.Instance.LoadScene("Result",0.05f);
    }

    //ゲームクリア時の演出
    IEnumerator BossExitCR()
    {
        // Sets the time manager's Event flag, turns off the boss's physics so its colliders stop
        // reacting, and destroys every object tagged enemy before the death animation.
        bs.tm.Event = true;
        rb.simulated = false;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject enemy in enemies)
        {
            Destroy(enemy);
        }
        GetComponent<Animator>().Play("Base Layer.boss3_death");
        yield return new WaitForSeconds(3.2f);
    }

    //キャラがダメージを受けた時の演出
    IEnumerator DamageEffect()
    {
        // The hit that brings HP to 0 skips the flash and starts the stage-clear sequence instead.
        if (EnemyHP <= 0)
        {
            StartCoroutine(StageClearCR());
            yield break;
        }

        // Half-transparent red flash lasting 0.1 s. In gekioko each hit also warps the boss to a
        // spot at least 20 above the arena centre.
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 0.5f);
        GetComponent<AudioSource>().PlayOneShot(DamageSE);
        yield return new WaitForSeconds(0.1f);
        if (gekioko)
        {
            StartCoroutine(WarpRandom(20f));
        }
        // If a later hit kills the boss during the wait, the red tint stays.
        if (EnemyHP > 0)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
    }

    IEnumerator WarpRandom(float y)
    {
        // Shows the warp animation for 0.1 s, then moves the boss around its parent, the arena
        // starter: x is a random integer from -240 to 239 and y is random between the given floor
        // and 120.
        GetComponent<Animator>().Play("Base Layer.boss3_warp");
        yield return new WaitForSeconds(0.1f);
        GetComponent<Animator>().Play("Base Layer.boss3_wait");
        transform.position = transform.parent.position + new Vector3(Random.Range(-240, 240), Random.Range(y, 120), 0f);
    }
}
