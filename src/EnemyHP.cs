using UnityEngine;

/// <summary>
/// Simple health holder; every hit also makes the enemy flinch.
/// </summary>
public class EnemyHP : MonoBehaviour
{
    
    public int HP;

    New_Enemy Enemy_Object;



    // Start is called before the first frame update
    void Start()
    {
        Enemy_Object = GetComponent<New_Enemy>();
    }

    public void Damage(int Damage)
    {

        HP -= Damage;
        // Flinch runs even on the killing hit, before the destroy is queued.
        Enemy_Object.Flinch();
        if (HP <= 0)
        {
            // Delay 0 still destroys at the end of the frame, not immediately.
            Destroy(gameObject, 0);
        }

    }


}
