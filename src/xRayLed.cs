/*
 * Sets this renderer's colour to onColour while takeXray is ready (prep LED, prepStage 2) or is
 * exposing (x-ray LED), and restores its starting colour otherwise.
 */
using UnityEngine;

public class xRayLed : MonoBehaviour {

	public bool prepOrXray;//prep=true, xray=false
	public Color onColour;
	public takeXray xRay;

	private Color startColour;

	Color colour;


	void Start()
	{
		// Reading .material gives this renderer its own material instance, so recolouring it
		// leaves other renderers alone.
		startColour = GetComponent<Renderer>().material.color;
	}

	void Update()
	{
		if (prepOrXray) {
			if (xRay.prepStage == 2) {
				GetComponent<Renderer>().material.color = onColour;
			} else {
				GetComponent<Renderer>().material.color = startColour;
			}
		} else {
			if (xRay.xRayGoing) {
				GetComponent<Renderer>().material.color = onColour;
			} else {
				GetComponent<Renderer>().material.color = startColour;
			}
		}
	}
}
