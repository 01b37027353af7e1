/*
 * Tags objects for takeXray, supplying a displacement texture and a flesh flag.
 */
using UnityEngine;

public class xRayObject : MonoBehaviour {

	public Texture texture;
	public bool skin;
}
