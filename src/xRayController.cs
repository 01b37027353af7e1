using UnityEngine;

/// <summary>
/// Copies only the Z angle of the machine head into local rotation.
/// </summary>
public class xRayController : MonoBehaviour {

	public Transform machineHead;
	
	// Update is called once per frame
	void Update () {
		transform.localRotation = Quaternion.Euler(new Vector3(0,0,machineHead.localRotation.eulerAngles.z));
	}
}
