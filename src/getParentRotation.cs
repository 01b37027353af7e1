/*
 * Every frame, copies the selected local Euler components of another object onto this object's
 * local rotation and leaves the other components unchanged.
 */
using UnityEngine;

public class getParentRotation : MonoBehaviour
{
    public GameObject parent;

    public bool rotX;
    public bool rotY;
    public bool rotZ;

    private void Update()
    {
        // Euler angles read back from a quaternion come out in 0..360 and can differ from the
        // values that were set, so mixing components from two objects can give unexpected results.
        Vector3 temp = transform.localRotation.eulerAngles;

        if (rotX)
        {
            temp.x = parent.transform.localRotation.eulerAngles.x;
        }

        if(rotY)
        {
            temp.y = parent.transform.localRotation.eulerAngles.y;
        }

        if(rotZ)
        {
            temp.z = parent.transform.localRotation.eulerAngles.z;
        }

        transform.localRotation = Quaternion.Euler(temp);
    }

}
