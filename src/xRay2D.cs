/*
 * Shows the machine's composed x-ray render texture, before noise and trimming, on this object's
 * RawImage.
 */
using UnityEngine;
using UnityEngine.UI;
public class xRay2D : MonoBehaviour {

	public takeXray xRay;

	RenderTexture xRayTex;
	RawImage image;
	// Use this for initialization
	void Start () {
		image = GetComponent<RawImage>();
		xRayTex = xRay.xRayTex3;
	}
	
	void Update()
	{
		image.texture = xRayTex;
	}
}
