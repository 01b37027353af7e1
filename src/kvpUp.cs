/*
 * Button that raises kVp on the part's xRayControls: kvpAdd(1) on release, kvpHold(1) while held.
 */
using UnityEngine;

public class kvpUp : controllerButton
{
    xRayControls xRay;
    // Use this for initialization
    void Start()
    {
        xRay = machinePart.GetComponent<xRayControls>();
    }

    public override void onClickUp()
    {
        xRay.kvpAdd(1);
    }
    public override void onClickHold()
    {
        xRay.kvpHold(1);
    }
}
