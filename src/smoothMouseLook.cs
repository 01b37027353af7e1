using UnityEngine;

/// <summary>
/// Mouse look of a camera. Only the look rotation is set from outside.
/// </summary>
public class smoothMouseLook : MonoBehaviour
{
    // x yaw, y pitch (up positive), in degrees.
    Vector2 rotation;

    public void setRot(Vector2 rotate)
    {
        rotation = rotate;
        transform.localRotation = Quaternion.AngleAxis(rotation.x, Vector3.up) * Quaternion.AngleAxis(-rotation.y, Vector3.right);
    }
}
