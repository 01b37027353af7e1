/*
 * Shows takeXray's trimmed output in a RawImage and lets the user rotate it in 90-degree steps or
 * mirror it. Each frame, Update sizes the rect so the longer side takes the starting width and the
 * shorter side becomes the aspect ratio times 500.
 */
using UnityEngine;
using UnityEngine.UI;

public class xRayGUIdisplay : MonoBehaviour {

	public takeXray xRay;
	[HideInInspector]
	public RawImage image;
	[HideInInspector]
	public RectTransform rTransform;

	
	private float startSize;
	private float width;
	private float height;

	[HideInInspector]
	public int rotStage;
	private float[] rotArray;

	[HideInInspector]
	public int hFlip = 1;
	[HideInInspector]
	public int vFlip = 1;
	// Use this for initialization
	void Start ()
	{
		image = GetComponent<RawImage>();
		rTransform = GetComponent<RectTransform>();
		startSize = rTransform.sizeDelta.x;
		rotArray = new float[4];
		rotArray[0] = 0f;
		rotArray[1] = 90f;
		rotArray[2] = 180f;
		rotArray[3] = 270f;
	}
	
	void Update () {
		// takeXray replaces xRayOutTex on each exposure, so the reference is checked every frame.
		if (image.texture != xRay.xRayOutTex) {
			image.texture = xRay.xRayOutTex;
		}
		if (image.texture != null) {
			float imageHeight = xRay.xRayOutTex.height;
			float imageWidth = xRay.xRayOutTex.width;
			if (xRay.xRayOutTex.width > xRay.xRayOutTex.height) {
				// For an 800x400 output, height becomes 0.5 * 500 = 250 and width stays at
				// startSize.
				height = imageHeight/imageWidth;

				height *= 500f;
				width = startSize;
			} else {
				width = imageWidth/imageHeight;
				width *= 500f;
				height = startSize;
			}
			rTransform.sizeDelta = new Vector2(width,height);
		}
	}

	public void rotate(int amount)
	{
		// This wraps for steps of ±1: 3 + 1 becomes 0 and 0 - 1 becomes 3.
		rotStage += amount;
		if (rotStage > 3) {
			rotStage = 0;
		} else if (rotStage < 0) {
			rotStage = 3;
		}
		transform.localRotation = Quaternion.Euler(new Vector3(0,0,rotArray[rotStage]));
	}

	public void flipH()
    {
		// At 90 or 270 degrees the local axes are turned a quarter on screen, so a flip that looks
		// horizontal has to scale local Y.
		if ((rotStage == 0)||(rotStage == 2)) {
			hFlip *= -1;
		} else {
			vFlip *= -1;
		}
		transform.localScale = new Vector3(hFlip,vFlip,1);
	}

	public void resetImage()
    {
		rotStage = 0;
		hFlip = 1;
		vFlip = 1;
		transform.localRotation = Quaternion.Euler(new Vector3(0,0,rotArray[0]));
		transform.localScale = new Vector3(hFlip,vFlip,1);
	}
}
