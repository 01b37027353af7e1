/*
 * While dragged, each frame either starts the shutter-rotation reset or rotates the shutters at
 * speed.
 */
using UnityEngine;

public class carmBShutterRotate : MonoBehaviour
{
    public float speed = 1f;
    public bool reset;

    void OnMouseDrag()
    {
        if (reset)
        {
            cArmControls.Instance().resetRotationShutter();
            return;
        }
        cArmControls.Instance().rotateShutters(speed);
    }
}
