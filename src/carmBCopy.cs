/*
 * On click-release, copies the live X-ray image into the copy texture.
 */
using UnityEngine;

public class carmBCopy : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        cArmControls.Instance().copyImage();
    }
}
