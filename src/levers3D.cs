using UnityEngine;

/// <summary>
/// Copies the parent lever's local rotation each frame; the two share an axis only if their parents
/// are aligned.
/// </summary>
public class levers3D : MonoBehaviour
{

    public Transform parentLever;

    // Update is called once per frame
    void Update()
    {
        transform.localEulerAngles = parentLever.localEulerAngles;
    }
}
