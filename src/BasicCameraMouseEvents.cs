using UnityEngine;

/// <summary>
/// Every frame while the mode matches, sets all listed objects active or inactive according to
/// enable.
/// </summary>
public class disableInMode : MonoBehaviour {
    public GameObject[] toDisable;
    public bool enable;
    public int mode = 2; // (0: setup mode; 1: operating mode; 2: standards library; 3: monitor station)

	// Update is called once per frame
	void Update () {
		if (modes.mode == mode)
        {
            foreach (GameObject g in toDisable)
            { 
                g.SetActive(enable);
            }
        }
	}
}

/// <summary>
/// Raycasts from the camera under the mouse and forwards Unity-style mouse messages to the hit
/// collider.
/// </summary>
public class cameraMouseEvents : MonoBehaviour { // attach this to a camera
    public Camera cam;

    public enum HoverState { HOVER, NONE }; // can be extended to account for no hover but click and no click at all (they can be interference because they have the same gesture - mouse down and up)
    public HoverState hover_state = HoverState.NONE;


    public bool onlyIfCameraIsActive= true;

    public GameObject hoveredGO;
    public GameObject dragObject;

    void Update () {
        // Also skips exit messages, so a hover in progress when the camera is turned off is not
        // ended.
        if(onlyIfCameraIsActive && !cam.enabled) return;

        RaycastHit hit= new RaycastHit();
        if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit )) // true if touches something
        {
            // Enter is sent on the change from nothing or another collider to this one; moving
            // straight from one collider to another sends the first its exit.
            if(hover_state == HoverState.NONE || hoveredGO != hit.collider.gameObject)
            {
                if (hover_state == HoverState.HOVER) hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                hit.collider.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                hoveredGO = hit.collider.gameObject;
            }
            hover_state = HoverState.HOVER;
        }
        else // false if touches nothing
        {
            // The exit goes to the object recorded on enter, the last one hovered.
            if (hover_state == HoverState.HOVER) hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
            hover_state = HoverState.NONE;
        }

        // gesture messages
        if(hover_state == HoverState.HOVER)
        {
            hit.collider.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver); // constantly check to see if the raycast hits a GameObject with collider - this SPAMS a lot

			if (Input.GetMouseButtonDown(0))
            {
                hit.collider.SendMessage("OnMouseDown",SendMessageOptions.DontRequireReceiver); // just a single time
                dragObject = hit.collider.gameObject;
            }
            // A release over the pressed object is its click; drag() releases it anywhere else.
            if (Input.GetMouseButtonUp(0) && dragObject == hit.collider.gameObject)
            {
                hit.collider.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                hit.collider.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
        }
        // Drag continues even when the pointer leaves every collider, until the button is
        // released.
        if(dragObject != null)
        {
            drag();
        }
    }

    void drag()
    {
        // Release anywhere ends the drag; away from the pressed object, it gets its OnMouseUp here,
        // with no OnMouseUpAsButton.
        if (Input.GetMouseButtonUp(0))
        {
            if (hover_state == HoverState.NONE || hoveredGO != dragObject) dragObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            dragObject = null;
        }
        else
        {
            dragObject.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
        }
    }
}
