/*
 * Moves keyboard focus among the child Selectables when Tab is released: forward by default,
 * backward while Left Shift is held, wrapping at both ends. The list is read again on each Tab, so
 * children added or removed since Start are included. Nothing moves unless the current selection
 * is one of them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class tabCycleGroup : MonoBehaviour
{

    private EventSystem system;

    public Selectable[] elements;

    // Use this for initialization
    void Start()
    {
        system = EventSystem.current;
        elements = GetComponentsInChildren<Selectable>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            elements = GetComponentsInChildren<Selectable>();
            bool found = false;
            int foundIndex = -1;
            for (int i = 0; i < elements.Length; i++)
            {
                // If two Selectables share the selected object, the later index is used.
                if (system.currentSelectedGameObject == elements[i].gameObject)
                {
                    found = true;
                    foundIndex = i;
                }
            }
            if (found == true)
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    if (foundIndex - 1 >= 0)
                    {
                        elements[foundIndex - 1].Select();
                    }
                    else
                    {
                        // For example, with 4 elements, Shift+Tab on index 0 selects index 3.
                        elements[elements.Length - 1].Select();
                    }
                }
                else
                {
                    if (foundIndex + 1 < elements.Length)
                    {
                        elements[foundIndex + 1].Select();
                    }
                    else
                    {
                        elements[0].Select();
                    }
                }
                // The selection is read again after Select, so the newly chosen element is
                // checked. A simulated click on an input field activates it for typing.
                InputField selectedInput = system.currentSelectedGameObject.GetComponent<InputField>();
                if (selectedInput != null)
                {
                    selectedInput.OnPointerClick(new PointerEventData(system));//So the many problems with selecting input fields with this are already dealt with
                }
            }
        }
    }
}
