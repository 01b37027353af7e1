/*
 * Each frame sets this support's local z rotation and resets x and y to zero. While
 * limitRotation.isRotLess reports the arm's z angle below rotMin.z minus startSlideRot, the
 * support follows the arm offset by startSlideRot; otherwise it keeps its current angle.
 */
using UnityEngine;

public class cSupport : MonoBehaviour
{
    public machinePart cArm;
    public float startSlideRot;
    float minRot = -22.4f;
    float maxRot;

    void Update()
    {
        float rot = transform.localEulerAngles.z;
        if (limitRotation.isRotLess(cArm.transform.localEulerAngles.z, (cArm.rotMin.z - startSlideRot)))
        {
            rot = (cArm.transform.localEulerAngles.z - startSlideRot);
        }
        transform.localEulerAngles = new Vector3(0, 0, rot);
    }
}
