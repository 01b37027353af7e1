using UnityEngine;

//This setups up the rotation for which the Elbow joint and fore arm both are shown to bend the same amount, to give the appearance of the indiviudal limb doing so.
//This can be set up in the Inspector by giving the elbow joint as the Arm. **IMPORTANT** ensure that the fore Arm is a child object of the elbow to override its local angles.
public class foreArm : MonoBehaviour {

	public bodyPart arm;

    private Vector3 startRot;
 
	void Start () {
        startRot = transform.localEulerAngles;
    }

	void Update () {
        Vector3 eulerAngles = transform.localEulerAngles;
       // Each frame the forearm's X angle is set to its start angle plus the arm's extra
       // zRotation, so it bends by the same amount as the elbow.
       float newRotx = startRot.x + arm.zRotation;
       transform.localEulerAngles = new Vector3(newRotx, startRot.y, startRot.z);
	}
}
