using UnityEngine;


/// <summary>
/// Joint posing uses a hidden helper transform, tempTransform, that collects the rotation. The
/// limits are applied to it, and the result is then copied onto every joint in jointsToMove.
/// </summary>
public class bodyPart : MonoBehaviour
{
    //Primary control used in all body parts/joints to give name in Inspector
    public string displayName;

    public Transform parentJoint;

    //this has to be here to overwritten because z rotate acts very differently with arms and should not be the same as other t-pose main orientations
    public float zLastSpeed;

    //Used for controls to determine if joint should rotate along these axis (this overrides it's axis booleans)
    public bool flex;
    public bool adduct;
    public bool rotate;

    //This transform lists all joints that need to follow the joint's local position and rotation within their own local coordinates
    public Transform[] jointsToMove;
    [HideInInspector]
    public Quaternion[] initialJointRot; //Keeps track of all initial rotations for the jointsToMove

    //With limited rotation for calculations in unity, we often restrict the max rotation of each axis to prevent the joint from twisting the opposite way.
    public bool limitRot;
    public Vector3 limitMin;
    public Vector3 limitMax;
    public float zMin;
    public float zMax;

    [HeaderAttribute("Button ordering")]
    //Can be manipulated in the inspector to change the flow of rotation buttons from left to right/top to bottom
    public int rotateOrder1;    //does the reverse of up/down ("X")
    public int rotateOrder2 = 1; //does the opposite of side to side ("Y")
    public int rotateOrder3 = 2; //"Z" which has been more customized

    //More labeling of these buttons in the Inspector
    public string flexionText;
    public string extensionText;
    public string abductionText;
    public string adductionText;
    public string lateralText;
    public string medialText;

    //Instead of editing the actual rotations, this allows for a child body part to edit the base body part.
    public bodyPart overrideSelection;

    public Vector3 eulerRotation;
    public float zRotation;

    [HideInInspector]
    public bool rotateXon; //Checks to see if a button is down and the part is to be moved at the moment
    [HideInInspector]
    public bool rotateYon;
    [HideInInspector]
    public bool rotateZon;

    [HideInInspector]
    public bool rotateZlaston;

    //Multipliers for different rotating behavior per body part
    public Vector3 rotateSpeed = new Vector3(1, 1, 1);

    Vector3 initialRot; //Used to return back to the "home" default rotation of any given body part

    //Private variables either used in the Update function to incrementally move a specific axis
    [HideInInspector]
    public float toggleMoveSpeed;

    /// <summary>
    /// A starting value of -9999 makes sure the first Update sees a change and applies the pose
    /// once.
    /// </summary>
    private float prevZRot = -9999;

    [HideInInspector]
    public Transform tempTransform;
    //Keeps track of the old rotation to only recalculate the joints when something changed.

    [HideInInspector]
    public float fastSpeed;

	private Quaternion prevRot;

    [HideInInspector]
    public bool forceupdate;

    void Awake()
    {
		// Parenting happens before initialRot and the initial joint rotations are read, so those
		// are stored in the new parent's space.
		if (parentJoint != null)
        {
            //This automatically sets up a heirarchy between any bodypart and hard-linked joint.
            transform.parent = parentJoint;
        }

        initialRot = transform.localRotation.eulerAngles;

        initialJointRot = new Quaternion[jointsToMove.Length];
        for (int i = 0; i < jointsToMove.Length; i++)
        {
            initialJointRot[i] = jointsToMove[i].localRotation;

        }

        // One helper object is created per bodyPart and is never destroyed here.
        tempTransform = new GameObject(displayName + "_transform").transform; //there is no transform asset type, instead, use an empty game object and grab the transform component
    }

    public virtual void Update()
    {
        //Called if a button is pressed and held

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
        if (rotateZlaston)
        {
            rotateZlast(toggleMoveSpeed);
        }


        // The joints are recomputed only when the helper rotation or the extra z rotation changed,
        // or when forceupdate is set.
        if (forceupdate == false && tempTransform.rotation == prevRot && zRotation == prevZRot)
        {
            //do nothing
            return;
        }

        forceupdate = false;

        eulerRotation = tempTransform.localRotation.eulerAngles;

        //try to not to allow the bone to twist in the wrong direction when angle maximum is hit and limited (not a perfect visual).
        if (limitRot == true)
        {
            bool rot;
            // The out flag is overwritten by each call and is never read.
            float eulerRotx = limitRotation.clampRotation(eulerRotation.x, limitMin.x, limitMax.x, out rot);
            float eulerRoty = limitRotation.clampRotation(eulerRotation.y, limitMin.y, limitMax.y, out rot);
            float eulerRotz = limitRotation.clampRotation(eulerRotation.z, limitMin.z, limitMax.z, out rot);
            zRotation = Mathf.Clamp(zRotation, zMin, zMax); //clamp the extra z rotation between its limits
            eulerRotation = new Vector3(eulerRotx, eulerRoty, eulerRotz);
            // The clamped angles are written back to the helper so its rotation cannot drift past
            // the limits.
            tempTransform.localRotation = Quaternion.Euler(eulerRotation);
        }

        for (int i = 0; i < jointsToMove.Length; i++)
        {


            // The final rotation is the joint's initial rotation times the helper's euler
            // rotation, then times the extra rotation of zRotation about X, applied in the joint's
            // local frame.
            Quaternion newRotation = initialJointRot[i] * Quaternion.Euler(eulerRotation);
            Vector3 equatPosition = new Vector3(0, 0);

            Vector3 scale = new Vector3(1, 1, 1);


            Matrix4x4 markerMatrix;
            markerMatrix = new Matrix4x4();
            Matrix4x4 secondMarkerMatrix;
            secondMarkerMatrix = new Matrix4x4();

            markerMatrix.SetTRS(jointsToMove[i].localPosition, newRotation, scale);

            Quaternion secondRotation;
            secondRotation = Quaternion.Euler(zRotation, 0, 0);

            secondMarkerMatrix.SetTRS(equatPosition, secondRotation, scale);

            Matrix4x4 finalMatrix = markerMatrix * secondMarkerMatrix;

            matrixOperators.SetTransformFromMatrix(jointsToMove[i], ref finalMatrix);
        }


        //Allows the user to spin the body extra fast if holding shift for example.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            // This fastSpeed is set after this frame's rotation was applied, so Shift takes effect
            // from the next frame.
            fastSpeed = 3;
        }
        else
        {
            fastSpeed = 1;
        }

        prevRot = tempTransform.rotation;
        prevZRot = zRotation;
    }

    /*
        rotateX(speed) and the other following derivatives are generally the same concept and implemented the same way:
        20 is the default speed, this is also effected by the move speed given within the editor.
        The axis to be moved is defined by the temp Transform that is already reading off of the potential limit and doesn't map onto the joints until the final transform.

        At the end of the function, the fastSpeed variable is applied, which is defined by whether or not the player is wanting to quickly move an axis.
    */
    public void rotateX(float speed)
    {
        if (speed == 0)
            return;
        // Example: with speed 1, rotateSpeed.x 1 and fastSpeed 3 at 60 fps, each frame rotates
        // 1/60*1*20*3 = 1 degree, or 60 degrees per second.
        float movement = 20 * rotateSpeed.x;
        float angle = Time.deltaTime * speed * movement * fastSpeed;
        tempTransform.transform.Rotate(angle, 0.0f, 0.0f);
    }

    public void rotateY(float speed)
    {
        if (speed == 0)
            return;

        float movement = 20 * rotateSpeed.y;
        float angle = Time.deltaTime * speed * movement * fastSpeed;
        tempTransform.transform.Rotate(0.0f, angle, 0.0f);

    }

    public void rotateZ(float speed)
    {
        if (speed == 0)
            return;

        float movement = 20 * rotateSpeed.z;
        float angle = Time.deltaTime * speed * movement * fastSpeed;
        tempTransform.Rotate(0.0f, 0.0f, angle);
    }
    public void rotateZlast(float speed)
    {
        if (speed == 0)
            return;
        float movement = 20 * rotateSpeed.z;

        // zLastSpeed, when it is not zero, replaces rotateSpeed.z for the extra z rotation only.
        if (zLastSpeed != 0)
        {
            movement = 20 * zLastSpeed;
        }
        float angle = Time.deltaTime * speed * movement * fastSpeed;
        // zRotation is not limited here; the clamp to zMin and zMax happens in Update only when
        // limitRot is set.
        zRotation = zRotation + angle;
    }

    /*
       start and stop rotate (+axes) are the most simple cases. startRotate begins the rotation at the given speed, stopRotate simply stops rotation.
       Stopping rotation originates from when the player releases the button.
    */
    public virtual void startRotateX(float speed)
    {
        toggleMoveSpeed = speed;
        rotateXon = true;
    }

    public virtual void stopRotateX()
    {
        rotateXon = false;
    }

    public virtual void startRotateY(float speed)
    {
        toggleMoveSpeed = speed;
        rotateYon = true;

    }

    public virtual void stopRotateY()
    {
        rotateYon = false;
    }

    public virtual void startRotateZ(float speed)
    {
        toggleMoveSpeed = speed;
        rotateZon = true;

    }

    public virtual void stopRotateZ()
    {
        rotateZon = false;
    }

    public virtual void startRotateZlast(float speed)
    {
        toggleMoveSpeed = speed;
        rotateZlaston = true;

    }

    public virtual void stopRotateZlast()
    {
        rotateZlaston = false;
    }
}
