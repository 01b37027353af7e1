/*
 * On release, toggles prep on the machine part's takeXray, starting or cancelling it.
 */
using UnityEngine;

public class xRayPrep : controllerButton
{
    takeXray xRay;
    void Start()
    {
        xRay = machinePart.GetComponent<takeXray>();
    }

    public override void onClickUp()
    {
        xRay.prepXray();
    }
}
