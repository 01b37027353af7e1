/*
 * Rotates the left upper leg of the assigned patient while arrow keys are held, looking the joint
 * up by path every frame: up and down turn local X, left and right turn local Z.
 */
using UnityEngine;


public class limbControl : MonoBehaviour {

    public GameObject patient;


    //test script, rotates the left upper leg with the arrow keys
	void Start()
    {

	}
	
	void Update()
    {
        string hipJoint = "hips/L_Upper_Leg";

		if(Input.GetKey("up")){
            jointX(patient.transform.Find(hipJoint), 40f);
		}
		
		if(Input.GetKey("down")){
            jointX(patient.transform.Find(hipJoint), -1 * 40f);
		}
		
		if(Input.GetKey("left")){
            jointZ(patient.transform.Find(hipJoint), 40f);
		}
		
		if(Input.GetKey("right")){
            jointZ(patient.transform.Find(hipJoint), -1 * 40f);
		}
		
	}
	
	/// <summary>
	/// Multiplying by Time.deltaTime makes speed degrees per second, so 40 turns the joint 40
	/// degrees per held second.
	/// </summary>
	void jointX(Transform joint, float speed){
		joint.Rotate(Time.deltaTime * speed, 0, 0);
	}
	
	void jointY(Transform joint, float speed){
		joint.Rotate(0, Time.deltaTime * speed, 0);
	}
	
	void jointZ(Transform joint, float speed){
		joint.Rotate(0, 0, Time.deltaTime * speed);
	}
}
