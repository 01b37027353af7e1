/*
 * On click-release, toggles the horizontal image flip through cArmControls.
 */
using UnityEngine;

public class carmBflipH : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        cArmControls.Instance().flipH();
    }
}
