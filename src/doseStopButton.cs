/*
 * Button whose release stops the contrast timer and resets it.
 */
using UnityEngine;

public class doseStopButton : controllerButton
{
    public override void onClickUp()
    {
        machinePart.GetComponent<doseManager>().stopContrast();
    }
}
