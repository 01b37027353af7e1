using UnityEngine;

//top level patient object that gets rotated and moved around when controlling the patient
public class topPatient : MonoBehaviour
{
    public Vector3 patientOffset;
    public float patientRotation;
    public Vector3 rotation;

    public bool horizontal;
    public bool lockRotation;

    public AnimationCurve horizontalY; //y movement when patient is horizontal to adjust for outward center of rotation on a fixed object

    public Transform parent; //couch in machine

    [HideInInspector]
    public Vector3 startPos;

    void Start()
    {

    }

    //temp fix for horizontal vertical position
    //better to use body position on horizontal surface to fix this
    public void Update()
    {
        // Per-position base rotation from patientPosition.rotation.
        Vector3 localRot = rotation;

        if (horizontal)
        {
            // The curve input is rotation shifted by 90 and wrapped to 0..360.
            float yRot = patientRotation - 90f;
            if (yRot < 0)
            {
                yRot += 360;
            }

            float newY = horizontalY.Evaluate(yRot);

            if (parent != null)
            {
                // Horizontal poses negate x and y offsets and lower by the curve value to offset
                // the turning centre.
                transform.position = new Vector3(parent.position.x - patientOffset.x, parent.position.y - patientOffset.y - newY, parent.position.z + patientOffset.z);
                // Here offset.x is also taken from the x tilt.
                transform.rotation = parent.rotation * Quaternion.Euler(new Vector3(localRot.x - patientOffset.x, patientRotation, localRot.z));
            }
        }

        else
        {
            // Without a parent the transform is left as is.
            if (parent != null)
            {
                transform.position = parent.position + patientOffset;
                transform.rotation = parent.rotation * Quaternion.Euler(new Vector3(localRot.x, patientRotation, localRot.z));
            }
        }
    }
}
