using UnityEngine;

/// <summary>
/// Moves this object along x by the camera's x movement times keisu. For example, keisu 0.5 and a
/// camera step of 2 moves it 1.
/// </summary>
public class Scroll : MonoBehaviour
{
    [SerializeField]
    private Transform MainCam;
    [Header("カメラに対する速度の比"),SerializeField]
    private float keisu;
    private float lastCamX;

    // Start is called before the first frame update
    void Start()
    {
        lastCamX = MainCam.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        if(lastCamX != MainCam.position.x)
        {
            transform.Translate((MainCam.position.x - lastCamX) * keisu, 0, 0);
        }
        lastCamX = MainCam.position.x;
    }
}
