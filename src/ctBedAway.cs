/*
 * While dragged, keeps calling bedZ.moveZ(2) until bedZ reaches its maximum z, and from then on
 * calls bedY.moveY(-1) instead.
 */
using UnityEngine;
// temp test controller script
public class ctBedAway : controllerButton
{
    public machinePart bedY;
    public machinePart bedZ;

    override public void OnMouseDrag()
    {
        if (bedZ.transform.localPosition.z < bedZ.posMax.z) {
            bedZ.moveZ(2);            
        }
        else
        {
            bedY.moveY(-1);

        }
    }
}
