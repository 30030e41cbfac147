using UnityEngine;

public class Attacking : MonoBehaviour
{
    public int damage;

    private Timeisstoped timeStopper;

    private Player Player;
    private Animator anim;
    private GameObject Sprite;

    // Start is called before the first frame update
    private void Start()
    {
        Player = GameObject.Find("player_stand").GetComponent<Player>();
        transform.localScale = new Vector3(1, 1, 1);

        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
        anim = Player.GetComponent<Animator>();
        Sprite = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    private void Update()
    {
        // The swing turns until -45 degrees; rotation.z is the quaternion's part, so it is compared
        // with that turn's.
        if (Sprite.transform.rotation.z > Quaternion.Euler(0, 0, -45).z)
        {
            Sprite.transform.Rotate(0, 0, -550 * Time.deltaTime);
        }

        // Destroy is requested every frame; the earliest request removes the swing about 0.18 s
        // after its first frame.
        Destroy(gameObject, 0.18f);
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.GetComponent<EnemyHP>())
        {
            UnityEngine.Debug.Log("攻撃当たった");
            hit.gameObject.GetComponent<EnemyHP>().Damage(damage);
        }
    }

    private void OnDestroy()
    {
        // Whatever removes this object, the player's attack flag is cleared with it.
        anim.SetBool("attack", false);
    }
}
