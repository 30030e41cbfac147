using UnityEngine;

/// <summary>
/// Empty component that adds no behaviour by itself.
/// </summary>
public class Pen : MonoBehaviour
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
