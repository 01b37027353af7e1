/*
 * Changes kVp and mAs on the linked xRaySettings from UI buttons. A tap steps the value by one.
 * Holding ramps it once holdDown has built up half a second. Holding shift raises the ramp speed
 * from 8 to 40 per second. Every change is clamped to its range.
 */
using UnityEngine;
using UnityEngine.UI;
public class xRayControls : MonoBehaviour {

	public xRaySettings xRay;
	private const float holdTime = 0.5f;
	float holdTimer = 0f;
	bool hold = false;

	private float speed = 8f;

	private const float speedMulti = 40f;

	private const float kvpMin = 1f;
	private const float kvpMax = 120f;

	private const float masMin = 1f;
	private const float masMax = 100f;

	bool placingMarker = false;
	int markerIndex;


	public void Start(){
		holdTimer = 0;
		hold = false;
	}
    public void Update()
    {
		// Releasing the mouse clears the hold, so the next press starts again with single steps.
		if (Input.GetMouseButtonUp(0)) {
			hold = false;
			holdTimer = 0;
		}
        if (Input.GetKey("left shift") || Input.GetKey("right shift"))
        {
            speed = speedMulti;
        }
        else
        {
            speed = 8f;
        }
    }
    
    public void setMode(int mode)
    {
        xRay.mode = mode;
    }
    //Radiation controls
    public void kvpAdd(float direction)
	{
		// Single steps are ignored while a hold is active.
		if (!hold) {
			xRay.kvp += 1f * direction;
			xRay.kvp = Mathf.Clamp(xRay.kvp,kvpMin,kvpMax);
		}
	}

	public void kvpHold(float direction)
	{
		holdDown();
		if (hold) {
			// At 60 fps and speed 8, each frame adds about 0.133; with shift held it adds about
			// 0.667.
			xRay.kvp += Time.deltaTime*speed*direction;
			xRay.kvp = Mathf.Clamp(xRay.kvp,kvpMin,kvpMax);
		}
	}

	public void masAdd(float direction)
	{
		if (!hold) {
			xRay.mas += 1*direction;
			xRay.mas = Mathf.Clamp(xRay.mas,masMin,masMax);
		}
	}

	public void masHold(float direction)
	{
		holdDown();
		if (hold) {
			xRay.mas += Time.deltaTime*speed*direction;
			xRay.mas = Mathf.Clamp(xRay.mas,masMin,masMax);
		}
	}

	/// <summary>
	/// The timer advances only on frames when a hold method calls this, and is reset only by a
	/// mouse release.
	/// </summary>
	public void holdDown() {
		holdTimer += Time.deltaTime;
		if (holdTimer >= holdTime) {
			hold = true;
		}
	}
}
