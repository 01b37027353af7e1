/*
 * Button that sets the x-ray mode through xRayControls on release, and glows activeColour while
 * that mode is current.
 */
using UnityEngine;

public class setMode : controllerButton
{
    [Header("0 = buck stand, 1 = table, 2 = free")]
    public int mode;
    xRayControls xRay;

    Color startColour;
    // Use this for initialization
    void Start()
    {
        xRay = machinePart.GetComponent<xRayControls>();
        startColour = GetComponent<Renderer>().material.color;
    }

    private void Update()
    {
        // Reads the mode from the controls' settings, so a mode change from any source updates the
        // colour.
        if (xRay.xRay.mode == mode)
        {
            GetComponent<Renderer>().material.color = activeColour;
        }
        else
        {
            GetComponent<Renderer>().material.color = startColour;
        }
    }

    public override void onClickUp()
    {
        xRay.setMode(mode);
    }
}
