/*
 * On click-release, toggles the vertical image flip through cArmControls.
 */
using UnityEngine;

public class carmBflipV : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        cArmControls.Instance().flipV();
    }
}
