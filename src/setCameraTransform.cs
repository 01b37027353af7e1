/*
 * Reparents and places this camera each frame from per-mode arrays, then sets its near clip and
 * field of view. Mode 0 uses slot 0, mode 1 uses slot 1, and any other mode uses slot 2. Slot 2
 * applies only while parents[2] is active; otherwise the camera keeps its last setup.
 */
using UnityEngine;

public class setCameraTransform : MonoBehaviour
{
    public Transform[] parents;
    public Vector3[] positions;
    public Vector3[] rotations;
    public float[] fovs;
    public bool[] useHfov;
    public float[] nearClips;
    public xRaySettings xRay;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (xRay.mode == 0)
        {
            // Applied every frame, so any other change to this camera's placement is overwritten.
            transform.parent = parents[0];
            transform.localPosition = positions[0];
            transform.localRotation = Quaternion.Euler(rotations[0]);
            GetComponent<Camera>().nearClipPlane = nearClips[0];
            doFov(0);
        }
        else if (xRay.mode == 1)
        {
            transform.parent = parents[1];
            transform.localPosition = positions[1];
            transform.localRotation = Quaternion.Euler(rotations[1]);
            GetComponent<Camera>().nearClipPlane = nearClips[1];
            doFov(1);
        }
        else
        {
            // Other modes use slot 2 only while its parent is active; otherwise the previous
            // placement stays.
            if (parents[2].gameObject.activeSelf)
            {
                transform.parent = parents[2];
                transform.localPosition = positions[2];
                transform.localRotation = Quaternion.Euler(rotations[2]);
                GetComponent<Camera>().nearClipPlane = nearClips[2];
                doFov(2);

            }
        }
    }

    void doFov(int index)
    {
        // With useHfov, hFovCamera is enabled and gets hSize. Otherwise it is disabled, and the
        // Camera's vertical field of view is set directly.
        if(useHfov[index])
        {
            GetComponent<hFovCamera>().enabled = true;
            GetComponent<hFovCamera>().hSize = fovs[index];
        }
        else
        {
            GetComponent<hFovCamera>().enabled = false;
            GetComponent<Camera>().fieldOfView = fovs[index];
        }
    }
}
