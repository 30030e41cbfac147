using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current binding for Num (0 Jump, 1 Fire, 2 TimeStop) every frame, so changes made
/// elsewhere appear at once. Any other Num leaves the text unchanged.
/// </summary>
public class KeyText : MonoBehaviour
{
    [SerializeField]
    private int Num;
    private Text Code;

    // Start is called before the first frame update
    void Start()
    {

        Code = gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        switch(Num)
        {
            case 0:
                Code.text = InputSystem.Jump.ToString();
                break;
            case 1:
                Code.text = InputSystem.Fire.ToString();
                break;
            case 2:
                Code.text = InputSystem.TimeStop.ToString();
                break;
            default:
                break;
        }
    }
}
