/*
 * While dragged, each frame either resets image rotation or turns it at speed.
 */
using UnityEngine;

public class carmBRotate : MonoBehaviour
{
    public float speed = 1f;
    public bool reset;

    void OnMouseDrag()
    {
        if (reset)
        {
            cArmControls.Instance().resetRotation();
            return;
        }
        cArmControls.Instance().rotate(speed);
    }
}
