/*
 * Makes this spine joint follow another transform's local rotation. Each frame, the input's change
 * in Euler angles since Awake is scaled per axis and added to this joint's own starting angles.
 */
using UnityEngine;

public class spine8 : MonoBehaviour
{
    public Transform inputTransform;
    public float xMulti = 1;
    public float yMulti = 1;
    public float zMulti = 1;

    Vector3 origRot;
    Vector3 origInputRot;

    void Awake()
    {
        origInputRot = inputTransform.localRotation.eulerAngles;
        origRot = transform.localRotation.eulerAngles;
    }

    void Update()
    {
        float newX = (inputTransform.localRotation.eulerAngles.x - origInputRot.x);
        // Maps the difference to about -180..180 so small bends across 0 either way don't scale as
        // near 360.
        if (newX > 180f)
        {
            newX -= 360;
        }
        else if (newX < -180f)
        {
            newX += 360;
        }

        // For example, an input bend from 10 to 350 gives 340, which wraps to -20. With xMulti 0.5
        // and an original x of 5, the joint gets -20 * 0.5 + 5 = -5.
        newX = newX * xMulti + origRot.x;

        float newY = (inputTransform.localRotation.eulerAngles.y - origInputRot.y);
        if (newY > 180f)
        {
            newY -= 360;
        }
        else if (newY < -180f)
        {
            newY += 360;
        }
        newY = newY * yMulti + origRot.y;

        float newZ = (inputTransform.localRotation.eulerAngles.z - origInputRot.z);
        if (newZ > 180f)
        {
            newZ -= 360;
        }
        else if (newZ < -180f)
        {
            newZ += 360;
        }
        newZ = newZ * zMulti + origRot.z;

        transform.localRotation = Quaternion.Euler(newX, newY, newZ);
    }
}
