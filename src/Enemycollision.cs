using UnityEngine;

/// <summary>
/// Set when touching anything except the player or a weapon.
/// </summary>
public class Enemycollision : MonoBehaviour
{
    [HideInInspector]public bool isOn;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Player" && collision.tag != "Weapon")
        {
            isOn = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        // The player or a weapon leaving clears nothing, as they set nothing; any other exit
        // clears the flag, even if another collider still overlaps.
        if (collision.tag != "Player" && collision.tag != "Weapon")
        {
            isOn = false; 
        }
    }
}
