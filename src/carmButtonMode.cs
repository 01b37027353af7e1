/*
 * On click-release, sets the C-arm mode to this button's mode value.
 */
using UnityEngine;

public class carmButtonMode : MonoBehaviour {

    public int mode;

    void OnMouseUpAsButton()
    {
        cArmControls.Instance().mode(mode);
    }

}
