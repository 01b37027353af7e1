/*
 * Button whose release starts the contrast timer from zero.
 */
using UnityEngine;

public class doseStartButton : controllerButton
{

    public override void onClickUp()
    {
        machinePart.GetComponent<doseManager>().startContrast();
    }
}
