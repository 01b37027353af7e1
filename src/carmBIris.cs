/*
 * While dragged, each frame either starts the iris reset or changes the iris at speed.
 */
using UnityEngine;

public class carmBIris : MonoBehaviour
{
    public float speed = 1f;
    public bool reset;

    void OnMouseDrag()
    {
        if (reset)
        {
            cArmControls.Instance().resetIris();
            return;
        }
        cArmControls.Instance().iris(speed);
    }
}
