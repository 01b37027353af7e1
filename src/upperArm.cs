/*
 * Upper-arm body part whose Update advances any active rotation and copies tempTransform's
 * rotation into eulerRotation when it changed. It then rebuilds every joint in jointsToMove from
 * its initial rotation, eulerRotation and a zRotation turn about X. Start reads the shoulder's
 * startRotation, which the shoulder sets in its Awake.
 */
using UnityEngine;

//only choice for now but may also have clavicle bone
public class upperArm : bodyPart
{
    public GameObject shoulderObject;
    shoulder Shoulder;

    Vector3 shoulderStartRot;

    public Vector3 tempShoulder;
    Quaternion preRotation;
    public Vector3 localRotation;
    Quaternion prevTempRot;

    void Start()
    {
        Shoulder = shoulderObject.GetComponent<shoulder>();
        shoulderStartRot = Shoulder.startRotation;
    }

    public override void Update()
    {
        // This offset of the shoulder from its rest angles only ends up in tempShoulder; it does
        // not enter the joint matrices.
        Vector3 shoulderRot = Shoulder.transform.localRotation.eulerAngles - shoulderStartRot;

        if (rotateXon)
        {
            rotateX(toggleMoveSpeed);
        }

        if (rotateYon)
        {
            rotateY(toggleMoveSpeed);
        }

        if (rotateZon)
        {
            rotateZ(toggleMoveSpeed);
        }

        // Also when goldPatient or a preset load wrote tempTransform or set forceupdate.
        if (rotateXon || rotateYon || rotateZon || forceupdate || tempTransform.localRotation != prevTempRot)
        {
            eulerRotation = tempTransform.localRotation.eulerAngles; //converting quaternion to euler (since most of code uses euler angles)
            prevTempRot = tempTransform.localRotation;
            forceupdate = false;
        }

        for (int i = 0; i < jointsToMove.Length; i++)
        {
            // Each joint's initial rotation is composed with the current eulerRotation, and the
            // joint's own local position is kept in mat1.
            Quaternion newTempTransform = initialJointRot[i] * Quaternion.Euler(eulerRotation);

            Vector3 scale = new Vector3(1, 1, 1);
            Vector3 pos = new Vector3(0, 0, 0);

            Matrix4x4 mat1 = Matrix4x4.TRS(jointsToMove[i].localPosition, newTempTransform, scale);
            Quaternion shoulderPreAdjustment = Quaternion.Euler(zRotation, 0, 0);
            Matrix4x4 mat2 = Matrix4x4.TRS(pos, shoulderPreAdjustment, scale);

            // mat1 * mat2 applies mat2 first, so the zRotation turn about X happens in the joint's
            // local frame before the composed rotation.
            Matrix4x4 mat3 = mat1 * mat2;

            tempShoulder = shoulderRot;
            matrixOperators.SetTransformFromMatrix(jointsToMove[i], ref mat3);
        }

        // Holding Shift sets fastSpeed to 3 instead of 1. The value is set after this frame's
        // rotate calls, so it applies from the next frame.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            fastSpeed = 3f;
        }
        else
        {
            fastSpeed = 1;
        }
    }

    /// <summary>
    /// Each start override sets the speed and flag, then snapshots tempTransform's rotation in
    /// preRotation and the negated current eulerRotation in localRotation.
    /// </summary>
    public override void startRotateX(float speed)
    {
        toggleMoveSpeed = speed;
        rotateXon = true;
        preRotation = tempTransform.localRotation;
        localRotation = -eulerRotation;
    }

    public override void startRotateY(float speed)
    {
        toggleMoveSpeed = speed;
        rotateYon = true;
        preRotation = tempTransform.localRotation;
        localRotation = -eulerRotation;
    }

    public override void startRotateZ(float speed)
    {
        toggleMoveSpeed = speed;
        rotateZon = true;
        preRotation = tempTransform.localRotation;
        localRotation = -eulerRotation;
    }

    public override void stopRotateY()
    {
        rotateYon = false;
    }
    public override void stopRotateX()
    {
        rotateXon = false;
    }
    public override void stopRotateZ()
    {
        rotateZon = false;
    }
}
