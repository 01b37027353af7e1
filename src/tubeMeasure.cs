/*
 * Draws a measuring line from the tube's emission point to whatever it hits and labels it with the
 * distance in centimetres. Start builds the line and then deactivates the object, so the line and
 * label stay hidden until toggle turns it on. While enabled, Update casts a ray every frame and
 * either redraws the line and label or hides them.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using UnityEngine.UI;

public class tubeMeasure : MonoBehaviour {

	public Transform emissionPoint;
	public Material mat;

	List<Vector3> points;
	VectorLine measureLine;
	public Text text;
	RectTransform textRT;
	RectTransform canvasRT;
	public Canvas canvas;
	void Start()
	{
		if (points == null) {
			points = new List<Vector3>();
		}
		points.Add(new Vector3(0,0,0));
		points.Add(new Vector3(1,1,1));
		// Start adds two points only to create the line; Update overwrites both with the emission
		// point and the hit point before each draw.
		measureLine = new VectorLine("tubeLine",points,2f);

		textRT = text.transform.GetComponent<RectTransform>();
		canvasRT = canvas.GetComponent<RectTransform>();
		// Deactivating here runs OnDisable, which uses measureLine, so the line must already be
		// built above this call.
		gameObject.SetActive(false);
	}
	
	public void toggle()
	{
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
		} else {
			gameObject.SetActive(true);
		}
	}

	void OnDisable()
	{
		text.gameObject.SetActive(false);
		measureLine.active = false;
	}

	void OnEnable()
	{
		text.gameObject.SetActive(true);
	}
	
	void Update()
	{
		// The ray hits layer 15 only (1 << 15) and reaches at most 10 units.
		int layerMask = 1 << 15;
		RaycastHit hit;
		if (Physics.Raycast(emissionPoint.position,emissionPoint.forward, out hit, 10f,layerMask)) {
			measureLine.active = true;
			measureLine.points3[0] = emissionPoint.position;
			measureLine.points3[1] = hit.point;
			VectorLine.SetCamera3D(Camera.main);
			measureLine.Draw();

			Vector3 mid = Vector3.Lerp(emissionPoint.position,hit.point,0.5f);
			text.rectTransform.anchoredPosition = screenFunctions.worldToScreen(mid,canvas);
			// Unity units are treated as metres: a hit 0.734 units away gives 73.4, which rounds
			// to "73cm".
			text.text = Mathf.Round(Vector3.Distance(emissionPoint.position,hit.point)*100f).ToString() + "cm";
			text.gameObject.SetActive(true);
		} else {
			measureLine.active = false;
			text.gameObject.SetActive(false);
		}
	}
}
