/*
 * Hurts any Player-tagged object it touches with a solid collision, once on contact and again on
 * every physics step the contact lasts, and logs each hit.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    public int damage;
    void OnCollisionEnter2D(Collision2D hit)
    {
        if(hit.gameObject.tag == "Player")
        {
            UnityEngine.Debug.Log("攻撃食らった");
            hit.gameObject.GetComponent<PlayerHP>().Damage(damage);
        }
    }

    void OnCollisionStay2D(Collision2D hit)
    {
        if(hit.gameObject.tag == "Player")
        {
            UnityEngine.Debug.Log("攻撃食らった");
            hit.gameObject.GetComponent<PlayerHP>().Damage(damage);
        }
    }
}
