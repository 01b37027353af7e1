using UnityEngine;

/// <summary>
/// Needs a Camera on the same object.
/// </summary>
[ExecuteInEditMode]
public class Zoom : MonoBehaviour
{

    #region Variables

    /// <summary>
    /// Default FOV of the object's camera.
    /// </summary>
	public float defaultFOV = 60f;

    /// <summary>
    /// FOV of the object's camera when zoomed.
    /// </summary>
	public float maxZoomFOV = 15f;

    /// <summary>
    /// Sensitivity to zooming.
    /// </summary>
	public float sensitivity = 1f;

    /// <summary>
    /// Current zoom level.
    /// </summary>
	[Range(0f, 1.0f)]
	public float currentZoom;

    private Camera cam;

    #endregion

    #region Methods

    private void Awake()
    {
        cam = GetComponent<Camera>();

        if (cam)
        {
            // The camera's own field of view overrides the serialized defaultFOV.
            defaultFOV = cam.fieldOfView;
        }
    }

    private void Update()
    {
        // Each scroll unit moves zoom by 0.05 at sensitivity 1, so 20 notches go from default to
        // full zoom.
        currentZoom += Input.mouseScrollDelta.y * sensitivity * .05f;
        currentZoom = Mathf.Clamp01(currentZoom);

        // With 60 and 15, a zoom of 0.5 gives a field of view of 37.5.
        cam.fieldOfView = Mathf.Lerp(defaultFOV, maxZoomFOV, currentZoom);
    }

    #endregion
}
