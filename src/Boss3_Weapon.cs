using UnityEngine;

public class Boss3_Weapon : MonoBehaviour
{
    public int damage = 20;
    // Start is called before the first frame update
    void Start()
    {
        // The blade lasts 0.3 s unless it hits something first.
        Destroy(gameObject, 0.3f);
    }

    void OnTriggerEnter2D(Collider2D hit)
    {
        // Hits anything with PlayerHP, regardless of tag or time stop.
        if (hit.gameObject.GetComponent<PlayerHP>())
        {
            hit.gameObject.GetComponent<PlayerHP>().Damage(damage);
            Destroy(gameObject);
        }
    }
}
