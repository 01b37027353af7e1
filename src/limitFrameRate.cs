/*
 * Sets the application's target frame rate to maxFrames (10 by default) once, in Awake.
 */
using UnityEngine;

public class limitFrameRate : MonoBehaviour
{
    public int maxFrames = 10;

    void Awake()
    {
        Application.targetFrameRate = maxFrames;
    }
}
