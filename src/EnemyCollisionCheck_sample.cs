/*
 * Ground-only trigger sensor: isOn is true while a Ground-tagged collider is entered or touching,
 * and any exit clears it.
 */
using UnityEngine;

public class EnemyCollisionCheck_Sample : MonoBehaviour
{

    private string groundTag = "Ground";
    [HideInInspector]
    public bool isOn;
    private Enemy_Sample Enemy;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == groundTag)
        {
            isOn = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)  //enemyの足元が地面に接している間実行される
    {
        if (collision.tag == groundTag) //地面のTagが付いた地面に接していたら
        {
            isOn = true; //壁が設置されてる判定に
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Clears on any collider leaving, Ground or not; Stay sets it back while ground is still
        // touched.
        isOn = false;
    }
}
