/*
 * Lets a caller choose whether the movement controls drive the bed top or the whole base, by
 * pointing partToMove at one or the other.
 */
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class bedBase : machinePart
{
    public Transform bedTop;

    public void switchBedPivot(bool topPivot)
    {
        if (topPivot)
            partToMove = bedTop;
        else
            partToMove = this.transform;
    }
}
