/*
 * Holds the current exposure inputs: mode, kVp, mAs and marker placement.
 */
using UnityEngine;

public class xRaySettings : MonoBehaviour {

	public int mode;
	public float kvp = 70f;
	public float mas = 20f;

	public Vector2[] markerPositions;
	public int[] markerIDs;
	public float[] markerRotations;
}
