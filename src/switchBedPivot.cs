/*
 * On button release, points the rotate switch's machine part at this button's machinePart when
 * bedTop is set, and otherwise back at the rotate switch's own machinePart.
 */
using UnityEngine;

public class switchBedPivot : controllerButton
{
    public bool bedTop;
    public controllerButton rotateSwitch;

    public override void onClickUp()
    {
        if(bedTop)
            rotateSwitch.machinePartScript.partToMove = machinePart;
        else
            rotateSwitch.machinePartScript.partToMove = rotateSwitch.machinePart;
    }

}
