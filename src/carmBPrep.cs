/*
 * On click-release, starts X-ray preparation through cArmControls.
 */
using UnityEngine;

public class carmBPrep : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        cArmControls.Instance().prep();
    }
}
