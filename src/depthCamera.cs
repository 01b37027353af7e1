/*
 * Tells the attached camera to render a depth texture so shaders can sample scene depth.
 */
using UnityEngine;

public class depthCamera : MonoBehaviour
{
    void Start()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
    void Update()
    {
    }
}
