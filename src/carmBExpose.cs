/*
 * On click-release, triggers the C-arm expose through cArmControls.
 */
using UnityEngine;

public class carmBExpose : MonoBehaviour
{
    public int mode;

    void OnMouseUpAsButton()
    {
        cArmControls.Instance().expose();
    }
}
