/*
 * Base behaviour for a clickable 3D control driven by Unity's mouse callbacks on its collider.
 * Hover tints the material, and press or drag offsets and tints the control. Release restores the
 * position and colour saved in Awake. Each drag frame also moves and rotates the linked
 * machinePart by moveSpeed and rotateSpeed. Press, drag and release can each send a named message
 * to that part. Subclasses hook in through the virtual onClick methods, which run before the base
 * visuals, or replace the mouse handlers entirely.
 */
using UnityEngine;
// temp test controller script

public class controllerButton : MonoBehaviour
{
    public Vector3 activeOffset;
    public Color activeColour = Color.white;
    public Color hoverColour = Color.white;
    public float colourMulti = 1;

    public Transform machinePart;
    public Vector3 moveSpeed;
    public Vector3 rotateSpeed;

    public string customMPartFunctionUp;
    public string customMPartFunctionDown;
    public string customMPartFunctionDrag;
    [HideInInspector]
    public Vector3 originalPosition;
    [HideInInspector]
    public Quaternion originalRotation;
    [HideInInspector]
    public machinePart machinePartScript;
    [HideInInspector]
    public Color originalColour;

    void Awake()
    {
        originalPosition = transform.localPosition;
        originalRotation = transform.localRotation;
        // Reading Renderer.material gives this renderer its own material instance, so tints do not
        // change other objects that share the material.
        originalColour = transform.GetComponent<Renderer>().material.color;
        if (machinePart != null)
        {
            machinePartScript = machinePart.GetComponent<machinePart>();
        }
    }

    virtual public void OnMouseEnter()
    {
        // Colours multiply channel by channel, so the default white hover colour leaves the look
        // unchanged.
        transform.GetComponent<Renderer>().material.color = originalColour * hoverColour;
    }

    virtual public void OnMouseExit()
    {
        transform.GetComponent<Renderer>().material.color = originalColour;
    }

    virtual public void OnMouseUp()
    {
        onClickUp();
        transform.localPosition = originalPosition;
        transform.GetComponent<Renderer>().material.color = originalColour;
        // Only names longer than one character are sent. Any name set here also requires
        // machinePart to be assigned, since the message goes through machinePartScript.
        if (customMPartFunctionUp.Length > 1)
        {
            machinePartScript.SendMessage(customMPartFunctionUp);
        }
    }

    virtual public void OnMouseDown()
    {        
        onClickDown();
        transform.localPosition = originalPosition + activeOffset;
        // For example, an original colour (1, 0.5, 0.5) with a white activeColour and colourMulti
        // 0.5 becomes (0.5, 0.25, 0.25).
        transform.GetComponent<Renderer>().material.color = originalColour * activeColour * colourMulti;

        if (customMPartFunctionDown.Length > 1)
        {
            machinePartScript.SendMessage(customMPartFunctionDown);
        }
    }

    virtual public void OnMouseDrag()
    {
        onClickHold();

        transform.localPosition = originalPosition + activeOffset;
        transform.GetComponent<Renderer>().material.color = originalColour * activeColour * colourMulti;

        if (customMPartFunctionDrag.Length > 1)
        {
            machinePartScript.SendMessage(customMPartFunctionDrag);
        }

        // These calls repeat on every drag callback, so the speeds are amounts applied per
        // callback for as long as the button is held.
        if (machinePartScript != null)
        {
            machinePartScript.moveX(moveSpeed.x);
            machinePartScript.moveY(moveSpeed.y);
            machinePartScript.moveZ(moveSpeed.z);
            machinePartScript.rotateX(rotateSpeed.x);
            machinePartScript.rotateY(rotateSpeed.y);
            machinePartScript.rotateZ(rotateSpeed.z);
        }
    }

    virtual public void onClickUp()
    {

    }

    virtual public void onClickDown()
    {

    }

    virtual public void onClickHold()
    {

    }
}
