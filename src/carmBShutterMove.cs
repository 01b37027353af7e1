/*
 * While dragged, each frame either starts the shutter reset or moves the shutters at speed.
 */
using UnityEngine;

public class carmBShutterMove : MonoBehaviour
{
    public float speed = 1f;
    public bool reset;

    void OnMouseDrag()
    {
        if (reset)
        {
            cArmControls.Instance().resetShutters();
            return;
        }
        cArmControls.Instance().moveShutters(speed);
    }
}
