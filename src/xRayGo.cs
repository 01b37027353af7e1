/*
 * On release, asks the machine part's takeXray to fire, which happens only once prep is complete.
 */
using UnityEngine;

public class xRayGo : controllerButton
{
    takeXray xRay;
    void Start()
    {
        xRay = machinePart.GetComponent<takeXray>();
    }
    
    public override void onClickUp()
    {
        xRay.xRayGo();
    }
}
