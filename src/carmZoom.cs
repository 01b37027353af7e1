/*
 * Controller button whose click-release steps the C-arm zoom through its three levels.
 */
using UnityEngine;

public class carmZoom : controllerButton
{
    cArmControls cArm;

    void Start()
    {
        cArm = cArmControls.Instance();
    }

    public override void onClickUp()
    {
        cArm.zoom();
    }

}
