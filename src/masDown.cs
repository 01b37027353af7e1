/*
 * Button that lowers mAs on the part's xRayControls: masAdd(-1) on release, masHold(-1) while
 * held.
 */
using UnityEngine;

public class masDown : controllerButton
{
    xRayControls xRay;
    // Use this for initialization
    void Start()
    {
        xRay = machinePart.GetComponent<xRayControls>();
    }

    public override void onClickUp()
    {
        xRay.masAdd(-1);
    }

    public override void onClickHold()
    {
        xRay.masHold(-1);
    }
}
