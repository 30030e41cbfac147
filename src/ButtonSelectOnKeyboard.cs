/*
 * Lets keyboard or pad take over menu focus. A Submit or direction press with nothing selected
 * selects FirstSelection, and Cancel moves focus to the Cancel button if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonSelectOnKeyboard : MonoBehaviour
{
    public Button FirstSelection;
    public Button Cancel;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Submit") || Input.GetButtonDown("Horizontal") || Input.GetButtonDown("Vertical"))
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                EventSystem.current.SetSelectedGameObject(FirstSelection.gameObject);
            }
        }
        if(Input.GetButtonDown("Cancel"))
        {
            
            if(Cancel == null)
            {
                // With no Cancel button, the current selection is set again, so focus doesn't
                // move.
                EventSystem.current.SetSelectedGameObject(EventSystem.current.currentSelectedGameObject);
            }else
            {
                EventSystem.current.SetSelectedGameObject(Cancel.gameObject);
            }
        }

    }

}
