/*
 * A short-lived spinning hitbox. It starts tilted 60 degrees, then each frame turns 8 more degrees
 * and drops 0.4 units, counted per frame rather than per second, and it damages any EnemyHP it
 * touches.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    public int damage;
    Timeisstoped timeStopper;

    // Start is called before the first frame update
    void Start()
    {
        transform.Rotate(new Vector3(0, 0, -60));
        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, -8));
        transform.position = new Vector2(transform.position.x, transform.position.y - 0.4f);
        // This is called every frame, but the earliest scheduled removal wins, so the object is
        // gone about 0.2 s after its first Update.
        Destroy(gameObject, 0.2f);
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.gameObject.GetComponent<EnemyHP>())
        {
            UnityEngine.Debug.Log("攻撃当たった");
            hit.gameObject.GetComponent<EnemyHP>().Damage(damage);
        }
    }
}
