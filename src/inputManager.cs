/*
 * Wraps queries for mouse buttons, the control key and the UI pointer behind one scene object,
 * reached through a cached static lookup. Each query reads Unity's input or event system at the
 * moment it is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class inputManager : MonoBehaviour
{
    float prevUIValue = 0;
    GameObject prevUIGO;

    static inputManager im;

    // Update is called once per frame
    void Update()
    {
        mouseDown();
    }

    public bool controlKey()
    {
        bool tempRes = false;

        tempRes = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

        // On macOS the Command keys replace Control, so Control alone returns false there.
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            tempRes = Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
        }

        return (tempRes);
    }

    public bool onMouseUp()
    {
        // True only on the frame the left button is released.
        return Input.GetMouseButtonUp(0);
    }

    public bool mouseDown()
    {
        // True on every frame the left button is held.
        return Input.GetMouseButton(0);
    }

    public bool mouseOverUI
    {
        get
        {
            // Needs an EventSystem in the scene; without one, EventSystem.current is null and this
            // throws.
            return EventSystem.current.IsPointerOverGameObject();
        }
    }

    public bool mouseDraggingUI()
    {
        // True whenever the event system has a selected object, which can remain after the button
        // is released.
        return EventSystem.current.currentSelectedGameObject != null;
    }

    public static inputManager Instance()
    {
        if (!im)
        {
            im = FindObjectOfType(typeof(inputManager)) as inputManager;
        }

        return im;
    }

}
