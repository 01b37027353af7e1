using UnityEngine;

//Sub-Method of Limiting Rotation
/*
    This script alone does not control the main part of the rotation and instead hard-limits the y rotation of a joint
    between limitMin and limitMax, which also helps shapes to not deform weirdly.

    bodyPart offers the same with its limitRot option.
*/
public class limitJoint : MonoBehaviour
{
    public Vector3 limitMin;
    public Vector3 limitMax;

    /// <summary>
    /// The clamp is applied every frame after anything else that rotates the joint, and only on Y;
    /// X and Z pass through unchanged.
    /// </summary>
    void Update()
    {
        Vector3 jointRotEuler = transform.localRotation.eulerAngles;

        // Comparisons go through limitRotation so that wrapped euler values are handled by its
        // rules and not compared directly.
        if (limitRotation.isRotGreater(jointRotEuler.y, limitMax.y))
        {
            jointRotEuler = new Vector3(jointRotEuler.x, limitMax.y, jointRotEuler.z);
        }

        if (limitRotation.isRotLess(jointRotEuler.y, limitMin.y))
        {
            jointRotEuler = new Vector3(jointRotEuler.x, limitMin.y, jointRotEuler.z);
        }

        // The rotation is written back even when nothing was clamped.
        transform.localRotation = Quaternion.Euler(jointRotEuler);
    }
}
