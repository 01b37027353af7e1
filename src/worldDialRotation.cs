using UnityEngine;

/// <summary>
/// Mirrors the dial's rotationAmount onto this object's local Z rotation each frame.
/// </summary>
public class worldDialRotation : MonoBehaviour {

	public controllerDial dial;
	
	// Update is called once per frame
	void Update () {
		transform.localRotation = Quaternion.Euler(new Vector3(0,0,dial.rotationAmount));
	}
}
