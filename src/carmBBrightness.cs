/*
 * While the mouse drags on this object, each frame either resets image brightness or changes it at
 * speed.
 */
using UnityEngine;

public class carmBBrightness : MonoBehaviour
{
    public float speed = 1f;
    public bool reset;

    void OnMouseDrag()
    {
        if (reset)
        {
            cArmControls.Instance().resetBrightness();
            return;
        }
        cArmControls.Instance().brightness(speed);
    }
}
