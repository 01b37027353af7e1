/*
 * Spins this object about its local Y axis at 10 degrees per second.
 */
using UnityEngine;

public class rotateLogo : MonoBehaviour {

	
	void Update () {
        this.transform.Rotate(0, Time.deltaTime * 10, 0);
	}
}
