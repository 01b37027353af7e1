/*
 * Shows a controller's model and panel and fits every camera tagged controllerCamera into the
 * screen space beside the panel. Awake records the panel's size and position and each camera's
 * viewport rect. It then hides the model and panel and deactivates this object, so the controller
 * starts hidden until something enables it. OnEnable shows the parts and rebuilds each camera rect
 * from the recorded values. OnDisable hides the parts again.
 */
using UnityEngine;
using Quavoro.Rendering;

// Master for each controller, add to parent object.
public class controller : MonoBehaviour
{
    public GameObject controllerModel;
    public GameObject controllerPanel;
    public Camera controllerCamera;

    public float CameraWidthRequired = 1.0f;

    private Rect[] camSize;
    private Camera[] controllerCameras;
    private Vector2 panelSize = new Vector2(0f, 0f);
    private Vector3 panelPos = new Vector2(0f, 0f);

    void Awake()
    {
        GameObject[] cams = GameObject.FindGameObjectsWithTag("controllerCamera");
        controllerCameras = new Camera[cams.Length];

        for (int i = 0; i < cams.Length; i++)
        {
            controllerCameras[i] = cams[i].GetComponent<Camera>();
        }

        // Panel size and position are read only when both panel and model are assigned. Otherwise
        // they stay zero, and the cameras start at the screen's left edge.
        if (controllerPanel != null && controllerModel != null)
        {
            RectTransform panelR = controllerPanel.GetComponent<RectTransform>();
            panelSize = panelR.sizeDelta;
            panelPos = panelR.position;
        }

        if (controllerCameras != null)
        {
            camSize = new Rect[controllerCameras.Length];
            for (int i = 0; i < controllerCameras.Length; i++)
            {
                camSize[i] = controllerCameras[i].rect;
            }
        }

        if (controllerModel != null)
        {
            controllerModel.SetActive(false);
        }
        if (controllerPanel != null)
        {
            controllerPanel.SetActive(false);
        }

        // The controller stays inactive until other code enables it, at which point OnEnable lays
        // out the cameras.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (controllerModel != null)
        {
            controllerModel.SetActive(true);
        }
        if (controllerPanel != null)
        {
            controllerPanel.SetActive(true);
        }

        Vector2 useSize = panelSize;

        if (DPIScaleUI.Instance)
        {
            useSize = panelSize * DPIScaleUI.Instance.UIScale;
        }

        float cardAspect = 0.5f;
        float toolAspect = 0.56f;

        for (int i = 0; i < controllerCameras.Length; i++)
        {
            // The viewport starts just right of the panel, in screen fractions. For example, a
            // 400-pixel panel at scale 1, placed at x 100 on a 1920-wide screen, gives xPos (400 +
            // 100) / 1920 ≈ 0.26.
            float xPos = (useSize.x / Screen.width) + (panelPos.x / Screen.width);
            float yPos = panelPos.y / Screen.height;
            // Sizes come from the rects saved in Awake, not the current ones, so enabling the
            // controller repeatedly does not shrink the cameras step by step.
            float xSize = camSize[i].width;
            float ySize = camSize[i].height;
            xSize = Mathf.Min(xSize, 1f - (xPos * (1 / CameraWidthRequired))); // This should make camera width always fit between window and something else 
            // Height follows width at the fixed ratio 0.56 / 0.5. For example, a width of 0.5
            // gives a height of 0.56 of the screen.
            ySize = (xSize / cardAspect) * toolAspect;
            controllerCameras[i].rect = new Rect(xPos, yPos, xSize, ySize);
        }
    }

    void OnDisable()
    {
        if (controllerModel != null)
        {
            controllerModel.SetActive(false);
        }
        if (controllerPanel != null)
        {
            controllerPanel.SetActive(false);
        }
    }
}
