using UnityEngine;
using System;
using Quavoro.Score;
/// <summary>
/// Drives the exposure cycle: toggle prep, wait timeToPrep seconds, fire, then after xRayLength
/// seconds render and trim the final image.
/// </summary>
public class takeXray : MonoBehaviour
{
	public Camera xRayCamera;
	public Material firstPass;
	public Material defaultMaterial;
	public Material xRayMaterial;
	public Material xRayFinalMaterial;
	public RenderTexture xRayTex1;
	public RenderTexture xRayTex2;
	public RenderTexture xRayTex3;
	public RenderTexture xRayTex4;
	public RenderTexture xRayMaskTex;
	public Texture2D xRayOutTex;
	public GameObject skeleton;
	public GameObject dude;

	public GameObject standMask;
	public GameObject tableMask;
	public GameObject freeMask;

	public GameObject[] xRayOccluders;
	public Shader blankShader;

	public float timeToPrep = 0.8f;
	public float xRayLength = 0.5f;
	private float exposure = 34f;

	[HideInInspector]
	public int prepStage = 0; //0=not prepped,1=prepping,2=ready

	[HideInInspector]
	public float prepTimer;
	[HideInInspector]
	public bool xRayGoing = false;

	public AnimationCurve exposureCurve;
	public AnimationCurve noiseTileCurve;
	public AnimationCurve noiseFadeCurve;

	public GameObject[] markers;
	public Material markerMat;

	/// <summary>
	/// Collected once in Awake, so xRayObject components added to the scene later are never
	/// rendered by xRay().
	/// </summary>
	xRayObject[] xRayObjects;

	//for Xray range caluculation
	public int minX;
	public int maxX;
	public int minY;
	public int maxY;

	//inputs
	xRaySettings settings;

	//variables
	private const int xRayLayer = 14;

	void Awake()
	{
		prepTimer = 0;
		findXrayObjects();
	}

	void Start()
	{
		settings = GetComponent<xRaySettings>();
	}

	void Update()
	{
		// prepTimer is shared by the prep wait and the exposure wait; both branches reset it to
		// zero so neither inherits the other's time.
		if (prepStage == 1) {
			prepTimer += UnityEngine.Time.deltaTime;
			if (prepTimer >= timeToPrep) {
				prepStage = 2;
				prepTimer = 0;
			}
		}
		if (xRayGoing) {
			prepTimer += UnityEngine.Time.deltaTime;
			// The image is only produced when the exposure time runs out, and prepStage returns to
			// 0 so every shot needs a fresh prep.
			if (prepTimer >= xRayLength) {
				xRayAll();
				xRayGoing = false;
				prepTimer = 0;
				prepStage = 0;
				if (QuavoroScore.Instance)
					QuavoroScore.Instance.ShowScore();
			}
		}
	}

	void findXrayObjects()
	{	
		//This method is called to determine which objects in the scene will be affected by the xray,
		//In this case, any game object with the xRayObject script.
		xRayObjects = UnityEngine.Object.FindObjectsOfType(typeof(xRayObject)) as xRayObject[];
	}

	public void prepXray()
	{
		//This method toggles the preparation for an xray.
		//An xray must be prepared for first before the user can "zap the patient with radiation"
		//This preparation occurs at the touch of a button on the xray machine.
		if (prepStage > 0) {
			prepStage = 0;
		} else {
			prepStage = 1;
		}
	}

	public void xRayGo()
	{
		//This method tells the xray machine to proceed with the xray once it has been prepped
		if (prepStage == 2) {
			xRayGoing = true;
			GetComponent<AudioSource>().Play();
		}
	}

	public void xRayAll()
	{
		//this method captures the xray, sets the clips, draws the marker, fixes the masks, finds the minimums and maximuns for trimming, and takes the final xray.
		xRayClips();
		xRay();
		xRayMarkers();
		xRayMask();
		xRayMinMax();
		finalXray();
	}

	public void finalXray()
	{
		//this method applies noise and trims the final xray to the correct dimensions.
		xRayFinalMaterial.SetFloat("_noiseTile",noiseTileCurve.Evaluate(settings.mas));
		xRayFinalMaterial.SetFloat("_noiseFade",noiseFadeCurve.Evaluate(settings.mas));
		Graphics.Blit(xRayTex3,xRayTex4,xRayFinalMaterial);

		int maskWidth = xRayMaskTex.width;
		// Integer division; for example a 1024-wide xRayTex4 over a 256-wide mask gives ratio 4,
		// so mask bounds 10..110 become 400 output pixels.
		int ratio = xRayTex4.width/maskWidth;
		// If no mask pixel passed the threshold, all bounds stay -1 and width and height are zero.
		int width = (maxX-minX)*ratio;
		int height = (maxY-minY)*ratio;
		RenderTexture.active = xRayTex4;

		if (xRayOutTex == null) {
			xRayOutTex = new Texture2D(width,height);
		} else {
			// The old texture is destroyed before replacing it, since each shot can have a
			// different size and Texture2D memory is not freed by the garbage collector.
			DestroyImmediate(xRayOutTex);
			xRayOutTex = new Texture2D(width,height);
		}
		// Uses maskWidth rather than the mask height to flip Y, so this assumes a square mask
		// texture.
		xRayOutTex.ReadPixels(new Rect(minX*ratio,(maskWidth-maxY)*ratio,width,height),0,0);
		xRayOutTex.Apply();
		RenderTexture.active = null;
	}

	private void xRayMarkers()
	{
		//this method goes through each marker present in the scene and draws it to the xray render texture.
		xRayCamera.targetTexture = xRayTex3;
		Graphics.SetRenderTarget(xRayTex3);
		foreach (GameObject marker in markers) {
			//this section temporarily overrides the layer and material of the marker
			int tempLayer = marker.layer;
			marker.layer = xRayLayer;
			Material temPMat = marker.GetComponent<Renderer>().sharedMaterial;
			marker.GetComponent<Renderer>().sharedMaterial = markerMat;
			xRayCamera.Render();
			marker.layer = tempLayer;
			marker.GetComponent<Renderer>().sharedMaterial = temPMat;
		}
		Graphics.SetRenderTarget(null);
	}

	private void xRayClips()
	{
		//this method sets the clip plane values for the xray render pass on the firstPass material

		float gammaX;
		float gammaY;
		// Stand mode clips on X at the stand position; table and free modes clip on Y at their
		// mask height, with X pushed to -20 so it does not clip.
		if (settings.mode == 0) {
			gammaY = 0;
			gammaX = standMask.transform.position.x;
		} else if (settings.mode == 1) {
			gammaX = -20f;
			gammaY = tableMask.transform.position.y;
		} else {
			gammaX = -20f;
			gammaY = freeMask.transform.position.y;
		}
		firstPass.SetFloat("_clipYvalue",gammaY);
		firstPass.SetFloat("_clipXvalue",gammaX);
	}

	public void xRayMask()
	{
		//This method draws a mask of the image to facilitate trimming and displaying in the ui
		//the xray machine currently has three modes: 0 is stand mode, where the xray is pointing at the stand, 1 is table mode, where the xray is pointing at the table, and 2 is free.
		
		GameObject currentMask = standMask;
		if (settings.mode == 0) {
			if (standMask != null) {
				currentMask = standMask;
			}
		} else if (settings.mode == 1) {
			if (tableMask != null) {
				currentMask = tableMask;
			}
		} else {
			if (freeMask != null) {
				currentMask = freeMask;
			}
		}
		currentMask.SetActive(true);
		xRayCamera.targetTexture = xRayMaskTex;
		Graphics.SetRenderTarget(xRayMaskTex);
		GL.Clear(true,true,Color.black);
		// The material is instanced via .material, so this creates a per-renderer copy on first
		// use.
		currentMask.GetComponent<Renderer>().material.SetPass(0);
		xRayCamera.Render();
		currentMask.SetActive(false);
		Graphics.SetRenderTarget(null);

		//the occluders are moved onto the xray layer and drawn with the blank shader so that they draw to black.
		int[] layers = new int[xRayOccluders.Length];
		for (int i = 0; i < xRayOccluders.Length; i++) {
			xRayOccluders[i].GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			layers[i] = xRayOccluders[i].layer;
			xRayOccluders[i].layer = xRayLayer;
		}
		// Renders into xRayMaskTex, which is still the camera target, so occluders blank out parts
		// of the mask.
		xRayCamera.RenderWithShader(blankShader,"");
		for (int i = 0; i < xRayOccluders.Length; i++) {
			xRayOccluders[i].layer = layers[i];
		}
	}

	public void xRayMinMax()
	{
		//this calculates the minimums and maximums of the mask found in xRayMask, which are used to trim the image to the correct bounds.
		minX = -1;
		minY = -1;
		maxX = -1;
		maxY = -1;
		RenderTexture.active = xRayMaskTex;
		Texture2D tex = new Texture2D(xRayMaskTex.width,xRayMaskTex.height);
		tex.ReadPixels(new Rect(0f,0f,xRayMaskTex.width,xRayMaskTex.height),0,0);
		RenderTexture.active = null;

		for (int i = 0; i < tex.width; i++) {
			for (int j = 0; j < tex.height; j++) {
				//this is checking the pixel to see if it exists at 90% brightness
				if (tex.GetPixel(i,j).r > 0.9) {
					if ((minX < 0)||(i < minX)) {
						minX = i;
					}
					if ((maxX < 0)||(i > maxX)) {
						maxX = i;
					}
					if ((minY < 0)||(j < minY)) {
						minY = j;
					}
					if ((maxY < 0)||(j > maxY)) {
						maxY = j;
					}
				}
			}
		}
		DestroyImmediate(tex);
	}

	public void xRay()
	{
		//this method uses the firstPass shader to draw the patient and objects as white over black on xRayTex1, then draws them with the default material onto xRayTex2.
		//the flesh int (used for whether to threshold the depth or not) is passed to xRayMaterial which blits the result onto xRayTex3.
		Graphics.SetRenderTarget(xRayTex3);
		GL.Clear(true,true,Color.black);
		// The skeleton and patient are forced active for the render and restored to their previous
		// state afterwards.
		bool skeleOld = skeleton.activeSelf;
		skeleton.SetActive(true);
		bool dudeOld = dude.activeSelf;
		dude.SetActive(true);

		// Exposure depends only on kVp here; mAs affects noise in finalXray.
		exposure = exposureCurve.Evaluate(settings.kvp);
		xRayMaterial.SetFloat("_exposure",exposure);

		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(xRayCamera);

		//some renderers have multiple materials, so every material slot is replaced
		for (int i = 0; i < xRayObjects.Length; i++) {
			GameObject g = xRayObjects[i].gameObject;
			// Objects outside the x-ray camera frustum are skipped entirely.
			if (GeometryUtility.TestPlanesAABB(planes, g.GetComponent<Renderer>().bounds))
			{
				int tempLayer = g.layer;
				Material[] tempMats = g.GetComponent<Renderer>().sharedMaterials;
				g.layer = xRayLayer;
				xRayCamera.targetTexture = xRayTex1;

				Graphics.SetRenderTarget(xRayTex1);

				GL.Clear(true,true,Color.black);
				Renderer rend = g.GetComponent<Renderer>();
				// firstPass is a shared material, so the displacement texture must be set per
				// object before its render.
				firstPass.SetTexture("_displacement",xRayObjects[i].texture);
				Material[] newMats = new Material[tempMats.Length];
				for (int j = 0; j < newMats.Length; j++) {
					newMats[j] = firstPass;
				}
				rend.sharedMaterials = newMats;
				firstPass.SetPass(0);

				xRayCamera.Render();
				xRayCamera.targetTexture = xRayTex2;

				Graphics.SetRenderTarget(xRayTex2);
				GL.Clear(true,true,Color.black);
				for (int j = 0; j < newMats.Length; j++) {
					newMats[j] = defaultMaterial;
				}
				rend.sharedMaterials = newMats;
				defaultMaterial.SetPass(0);
				xRayCamera.Render();

				g.layer = tempLayer;
				g.GetComponent<Renderer>().sharedMaterials = tempMats;

				xRayMaterial.SetInt("_flesh",Convert.ToInt32(xRayObjects[i].skin));
				// Each object is blitted onto xRayTex3 in turn, so results build up across objects
				// after the clear at the start.
				Graphics.Blit(xRayTex1,xRayTex3,xRayMaterial);
			}
		}
		Graphics.SetRenderTarget(null);
		this.skeleton.SetActive(skeleOld);
		dude.SetActive(dudeOld);
	}
}
