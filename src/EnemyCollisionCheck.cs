/*
 * Trigger sensor on an enemy part that raises isOn while it touches ground, another enemy or the
 * player. On first player contact it also calls Enemy_Attack on the New_Enemy that Start finds on
 * the hierarchy root.
 */
using UnityEngine;

public class EnemyCollisionCheck : MonoBehaviour
{

    private string groundTag = "Ground";
    private string enemyTag = "enemy";
    private string playerTag = "Player";
    [HideInInspector]
    public bool isOn;
    private New_Enemy new_Enemy;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == groundTag || collision.tag == enemyTag)
        {
            isOn = true;
        }  
        if (collision.tag == playerTag) //攻撃が当たったら
        {
            isOn = true; //壁が設置されてる判定に
            UnityEngine.Debug.Log("攻撃食らった");
            new_Enemy.Enemy_Attack(); //プレイヤーに攻撃を当てる関数
        }
    }

    private void OnTriggerStay2D(Collider2D collision)  //enemyの足元が地面に接している間実行される
    {
        if (collision.tag == groundTag || collision.tag == enemyTag || collision.tag == playerTag) //地面のTagが付いた地面に接していたら
        {
            isOn = true; //壁が設置されてる判定に
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any exit clears isOn whatever the tag; a Stay from a contact still held sets it again on
        // the next physics step.
        isOn = false;
    }

    public void Start()
    {
        new_Enemy = transform.root.gameObject.GetComponent<New_Enemy>();
    }
}
