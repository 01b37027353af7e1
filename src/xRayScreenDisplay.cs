/*
 * Passes takeXray's trimmed output, or a black texture before any exposure, to this renderer's
 * material together with its width and height. The material properties are set only when the
 * texture reference changes, and each new exposure creates a new reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class xRayScreenDisplay : MonoBehaviour {
	public takeXray xRay;

	Texture2D displayTex;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (xRay.xRayOutTex != null) {
			displayTex = xRay.xRayOutTex;
		} else {
			displayTex = Texture2D.blackTexture;
		}

		if (displayTex != GetComponent<Renderer>().material.GetTexture("_xRayTex")) {
			GetComponent<Renderer>().material.SetTexture("_xRayTex",displayTex);
			GetComponent<Renderer>().material.SetFloat("_width",displayTex.width);
			GetComponent<Renderer>().material.SetFloat("_height",displayTex.height);
		}
	}
}
