/*
 * Moves any rotation applied to this transform onto child. When any local Euler component is
 * non-zero, the child takes those angles and this transform is reset to identity.
 */
using UnityEngine;

public class monitorStandRotation : MonoBehaviour
{

    public Transform child;
    // Update is called once per frame
    void Update()
    {
        if (transform.localEulerAngles.x != 0)
        {
            updateRot();
        }
        if (transform.localEulerAngles.y != 0)
        {
            updateRot();
        }
        if (transform.localEulerAngles.z != 0)
        {
            updateRot();
        }
    }

    void updateRot()
    {
        child.localEulerAngles = transform.localEulerAngles;
        // After the reset, this object reads zero again, so later checks in the same frame do
        // nothing. The child's angles are replaced, not added to.
        transform.localRotation = Quaternion.identity;

    }
}
