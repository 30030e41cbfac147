using UnityEngine;

public class Yudou : MonoBehaviour
{
    [SerializeField]
    private float period = 3f;

    private Rigidbody2D rigid;

    private Vector3 velocity;
    private Vector3 position;

    public Vector3 acceleration;

    private Transform target;

    PlayerHP HP;

    // Start is called before the first frame update
    void Start()
    {
        position = transform.position;
        rigid = GetComponent<Rigidbody2D>();
        HP = GameObject.FindWithTag("Player").GetComponent<PlayerHP>();
        target = HP.gameObject.transform;
        // Starting velocity is a fixed diagonal, not aimed at the target.
        velocity = new Vector3(100f, 100f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        // Once period has run out the homing ends and the flight goes straight on.
        if (period <= 0f) return;
        acceleration = Vector3.zero;
        Vector3 positionInterval = target.position - transform.position;
        // Acceleration that would reach the target in `period` seconds from the current velocity.
        acceleration += (positionInterval - velocity * period) * 2 / (period * period);

        // Shrinks by deltaTime squared, about 0.00028 per frame at 60 fps, so homing tightens very
        // slowly.
        period -= Time.deltaTime * Time.deltaTime;

        velocity += acceleration * Time.deltaTime;
    }

    void FixedUpdate()
    {
        rigid.MovePosition(transform.position + velocity * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Destroy(gameObject);
    }
}
