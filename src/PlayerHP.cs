/*
 * Holds the player's HP and hit reaction. Damage lowers HP, adds to a static total, and updates
 * the slider. At 0 or below, it stops the body's simulation, disables Player and plays the
 * game-over animation and sound. Otherwise it starts invulnerability and knockback, both of which
 * end from one shared timer in Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHP : MonoBehaviour
{
    public int HP;
    /// <summary>
    /// Being static, the total carries across scene loads; Retry resets it to 0.
    /// </summary>
    public static int TotalDamage=0;
    public Slider HPbar;

    public float Mutekijikan, KnockbackTime;

    bool initialFlag=true;
    public float hoge;

    Animator anim;

    [Header("無敵かどうか")]
    public bool isMuteki;
    [Header("ノックバック中かどうか")]
    public bool isKnocked;
    [SerializeField]AudioClip DamageSE;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        

        // For the first 0.1 s of invulnerability the sprite is tinted red. After that it blinks
        // with alpha |sin(25t)|, a cycle of about 0.126 s.
        if (isMuteki&&hoge<=0.1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1,0,0,0.5f);
            hoge += Time.deltaTime;
        }
        else if (isMuteki)
        {
            float s = Mathf.Abs(Mathf.Sin(Time.time*25)); // 時間(秒) * 周波数(Hz) = 点滅サイクル(Hz)
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1,  s);
            hoge += Time.deltaTime;
        }

        // Both ends are read from the same timer. For example, with KnockbackTime 0.3 and
        // Mutekijikan 1, control returns at 0.3 s and blinking stops at 1 s, when the timer
        // resets.
        if(hoge >= KnockbackTime)
        {
            isKnocked = false;
            anim.SetBool("damage", false);
        }
        if (hoge >= Mutekijikan)
        {
            isMuteki = false;
            hoge = 0;
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }

    }
    public void Damage(int Damage)
    {
        // Hits during invulnerability are ignored entirely and are not added to TotalDamage.
        if (!isMuteki)//無敵時間じゃないときダメージを受ける
        {
            HP -= Damage;
            TotalDamage += Damage;
            GetComponent<AudioSource>().PlayOneShot(DamageSE);
            HPbar.value = HP;
            
            if (HP <= 0)//HPがなくなったら死ぬ
            {
                gameObject.GetComponent<Rigidbody2D>().simulated = false;
                gameObject.GetComponent<Player>().enabled = false;
                anim.SetBool("gameover", true);
                anim.Play("Base Layer.Player_gameover");
                GameObject.Find("Death").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Death").GetComponent<AudioSource>().clip);
            }
            else
            {
                isMuteki = true;
                isKnocked = true;
                anim.SetBool("damage", true);
                anim.Play("Base Layer.Player_damage");
                // Being hit removes the player's first child while any Weapon-tagged object
                // exists, cancelling the attack.
                if(GameObject.FindWithTag("Weapon")) Destroy(transform.GetChild(0).gameObject);
            }

        }
    }

    //ゲームオーバー時の場面に移動
    public void GameOver()
    {
        UnityEngine.Debug.Log("しんでしまった……");
        SceneManager.LoadScene("Gameover");
    }
}
