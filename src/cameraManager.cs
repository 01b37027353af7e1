/*
 * Manages the scene cameras and mouse look. Each LateUpdate caches Camera.main, decides whether
 * FirstPersonLook's right-button look is active, then runs a left-button drag-look that sets the
 * look rotation directly. setCameraMovement freezes or frees both mouse look and keyboard
 * movement, and the freeze flag also stops drag-look.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class cameraManager : MonoBehaviour
{
    [HideInInspector]
    public int playerCollisionLayer = 30;
    [HideInInspector]
    public int noPlayerLayerMask = -1073741825;
    public GameObject[] cameraGOs;
    public Camera[] cameras;
    public bool RMBLook = true;
    public bool LMBDrag = true;

    public FirstPersonMovement cameraMovement;
    public FirstPersonLook cameraRotation;

    public bool cameraFrozen;
    public bool lockCamOnStart = false;

    /// <summary>
    /// Activates the chosen index and deactivates all others; an index outside the array leaves
    /// every camera inactive.
    /// </summary>
    public void switchCamera(int index)
    {
        for (int i = 0; i < cameraGOs.Length; i++)
        {
            if (i == index)
            {
                if (!cameraGOs[i].activeSelf)
                {
                    cameraGOs[i].SetActive(true);
                }
            }
            else
            {
                if (cameraGOs[i].activeSelf)
                {
                    cameraGOs[i].SetActive(false);
                }
            }
        }
    }

    private void Awake()
    {
        // Finds the movement and look components in Awake so that Start and LateUpdate can use
        // them.
        getBits();
    }

    public void getBits()
    {
        cameraMovement = FindObjectOfType<FirstPersonMovement>();
        cameraRotation = FindObjectOfType<FirstPersonLook>();
    }

    // Use this for initialization
    void Start ()
    {
        if (lockCamOnStart)
        {
            setCameraMovement(false);
        }
    }

    public Vector3 mainCamPosition;
    public Transform mainCamTransform;
    public Camera mainCam;

    private float temptime;
    Vector2 mouseStartPos;
    Vector2 camStartRot;
    bool set;
    public bool dragging;
    public bool longerDrag;
    public bool moved;
    bool clicked;
    Vector2 lastAxis;

    void LateUpdate ()
    {
        mainCam = Camera.main;
        mainCamTransform = mainCam.transform;
        mainCamPosition = mainCamTransform.position;

        // Right-button look runs only while RMBLook is on, the right button is held, the left
        // button is not held when LMBDrag is on, and the camera is not frozen. This is recomputed
        // every frame, so it replaces whatever SetMouseMovement set.
        cameraRotation.Active = RMBLook && Input.GetMouseButton(1) && (!LMBDrag || !Input.GetMouseButton(0)) && !cameraFrozen;

        if (LMBDrag)
        {
            dragRotate();
        }

        var cur = EventSystem.current.currentSelectedGameObject;
    }

    /// <summary>
    /// Left-button drag-look. A press over the UI or a machine controller never starts a drag, and
    /// a frozen camera does not turn.
    /// </summary>
    public void dragRotate()
    {
        // A press starts a click only when the pointer is off the UI and off any machine
        // controller, so using those never rotates the view.
        if (Input.GetMouseButtonDown(0) && !inputManager.Instance().mouseOverUI && !machineGeneral.Instance().mouseOverController)
        {
            lastAxis = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            temptime = Time.time;
            clicked = true;
        }

        // Held past 0.2 s the press counts as a longer drag, and past 0.03 s it starts dragging;
        // both checks also need the pointer still off the UI and controllers.
        if (clicked && Input.GetMouseButton(0) && (Time.time - temptime) > 0.2f && !inputManager.Instance().mouseOverUI && !machineGeneral.Instance().mouseOverController)
        {
            longerDrag = true;
        }
        if (clicked && Input.GetMouseButton(0) && (Time.time - temptime) > 0.03f && !inputManager.Instance().mouseOverUI && !machineGeneral.Instance().mouseOverController)
        {
            dragging = true;
        }

        if (dragging && !cameraFrozen)
        {
            // On the first dragging frame, records the mouse position and the look rotation,
            // taking FirstPersonLook's velocity y negated as pitch and velocity x as yaw.
            if (!set)
            {
                set = true;
                mouseStartPos = Input.mousePosition;
                camStartRot = new Vector2(-cameraRotation.velocity.y, cameraRotation.velocity.x);
            }

            float angleMultiplier = 0.1f;

            // Rotation follows the total mouse travel since the drag began, at 0.1 per pixel:
            // moving 100 pixels up adds 10 to pitch, and moving right lowers yaw.
            Vector2 newCam = new Vector2(camStartRot.x + (Input.mousePosition.y - mouseStartPos.y) * angleMultiplier, camStartRot.y + (mouseStartPos.x - Input.mousePosition.x) * angleMultiplier);

            newCam.x = ClampAngle(newCam.x, -85f, 85f);

            // Drifting more than 3 from the start rotation, about 30 pixels of travel, marks the
            // drag as a real move.
            if (Vector2.Distance(newCam, camStartRot) > 3f)
            {
                moved = true;
            }

            cameraRotation.SetRotation(newCam);

            dragging = true;
        }

        // Releasing the left button resets every drag flag, so the next press starts fresh.
        if (Input.GetMouseButtonUp(0))
        {
            clicked = false;
            set = false;
            dragging = false;
            longerDrag = false;
            moved = false;
        }
    }

    public void setCameraMovement(bool state)
    {
        if (state)
        {
            cameraFrozen = false;
            SetMouseMovement(true);
            setCameraKeyboardMovement(true);
        }
        else
        {
            cameraFrozen = true;
            SetMouseMovement(false);
            setCameraKeyboardMovement(false);
        }
    }
    public void setCameraKeyboardMovement(bool state)
    {
        if (state)
        {
             if (!cameraMovement.enabled)
            cameraMovement.enabled = true;
        }
        else
        {
            if (cameraMovement.enabled)
                cameraMovement.enabled = false;
        }
    }
    public void SetMouseMovement(bool state)
    {
        if (state)
        {
            if (!cameraRotation.Active)
                cameraRotation.Active = true;
        }
        else
        {
            if (cameraRotation.Active)
                cameraRotation.Active = false;
        }
    }

    public void copyCustomCameraSettings(GameObject cameraObject)
    {
        // Copies the settings of the first Camera found on cameraObject or its children into the
        // main camera.
        Camera custom = cameraObject.GetComponentInChildren<Camera>();
        Camera.main.CopyFrom(custom);
    }

    /// <summary>
    /// Wraps by 360 once, then clamps: 400 becomes 40 and -370 becomes -10, each then limited to
    /// min..max.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }

    #region Singleton

    private static cameraManager CameraManager;

    /// <summary>
    /// Cached after the first scene search; logs an error and returns null if no instance is found.
    /// </summary>
    public static cameraManager Instance()
    {
        if (!CameraManager)
        {
            CameraManager = FindObjectOfType(typeof(cameraManager)) as cameraManager;
            if (!CameraManager)
                Debug.LogError("Ain't no CameraManager here mate");
        }

        return CameraManager;
    }
    #endregion
}
