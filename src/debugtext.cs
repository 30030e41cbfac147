using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows "Debug Mode" only while Debug.isDebug is set, checked every frame.
/// </summary>
public class debugtext : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Debug.isDebug)
        {
            GetComponent<Text>().text = "Debug Mode";
        }else
        {
            GetComponent<Text>().text = "";
        }
    }
}
