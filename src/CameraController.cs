/*
 * A trigger zone that starts a boss fight. The first time the player enters, it swaps to
 * targetCamera at once and, two seconds later, moves the player 200 left and 120 down from the
 * zone and spawns Boss 100 right of it. BossEnter is true only during that delay.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField] private GameObject Boss;
    private Player Player;
    public bool inBoss;
    public bool BossEnter;
    void Start()
    {
        Player = GameObject.Find("player_stand").GetComponent<Player>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // inBoss stays set, so a second entry schedules no second start.
        if(other.tag=="Player" && !inBoss)
        {
            inBoss = true;
            BossEnter = true;
            Invoke("Bossstart",2.0f);
            targetCamera.SetActive(true);
            mainCamera.SetActive(false);
        }
    }
    [SerializeField] private GameObject targetCamera;
    [SerializeField] private GameObject mainCamera;
    void Bossstart()
    {
        Player.transform.position = new Vector2(this.transform.position.x - 200, this.transform.position.y - 120);
        Instantiate(Boss, new Vector3(this.transform.position.x + 100, this.transform.position.y - 120, -1), Quaternion.identity);
        BossEnter = false;
    }
}
