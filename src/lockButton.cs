/*
 * A toggle button. Switching it on clears the active flag of the listed lock buttons, makes
 * buttonsToEnable interactive and makes buttonsToDisable non-interactive. Switching it off only
 * disables buttonsToDisable. Start and Update are virtual so subclasses can extend them.
 */
using UnityEngine;
using UnityEngine.UI;

public class lockButton : controllerButton
{
    xRayControls xRay;
    public bool active;
    public Button[] buttonsToEnable;
    public Button[] buttonsToDisable;
    public lockButton[] toTurnOff;
    // Use this for initialization
    public virtual void Start()
    {
        // xRayControls is looked up only when a machine part is assigned.
        if (machinePart != null)
        {
            xRay = machinePart.GetComponent<xRayControls>();
        }
        // Buttons in buttonsToDisable start non-interactive.
        foreach(Button button in buttonsToDisable)
        {
            button.interactable = false;
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (active)
        {
            // Multiplying the colours tints the original colour by activeColour, channel by
            // channel.
            transform.GetComponent<Renderer>().material.color = originalColour * activeColour;
        }
        else
        {
            transform.GetComponent<Renderer>().material.color = originalColour;
        }
    }
    public override void onClickUp()
    {
        if (active)
        {
            active = false;
            // Turning off leaves buttonsToEnable as they are; only the disable list is reset.
            foreach (Button button in buttonsToDisable)
            {
                button.interactable = false;
            }
        
        }
        else
        {
            foreach (Button button in buttonsToDisable)
            {
                button.interactable = false;
            }

            // Other buttons are cleared only through their active flag, so their own button lists
            // are left untouched.
            for (int i = 0; i < toTurnOff.Length; i++)
            {
                toTurnOff[i].active = false;
            }

            foreach (Button button in buttonsToEnable)
            {
                button.interactable = true;
            }

            active = true;
        }
    }

}
