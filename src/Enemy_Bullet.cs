using UnityEngine;

/// <summary>
/// Empty component.
/// </summary>
public class Enemy_Bullet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
