using UnityEngine;

/// <summary>
/// Slides the UI element right 0.1 units per frame, so its speed follows frame rate.
/// </summary>
public class gameover_motion : MonoBehaviour
{
    public RectTransform a;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

       a.position = a.position + new Vector3(0.1f, 0, 0);
    }
}
