using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen and canvas helpers.
/// </summary>
public class screenFunctions
{
    /// <summary>
    /// The anchored position, from the canvas centre in canvas units, of a world point seen by the
    /// main camera. Screen pixels are divided by the canvas's scale factor.
    /// </summary>
    public static Vector2 worldToScreen(Vector3 world, Canvas canvas)
    {
        Vector3 viewport = Camera.main.WorldToViewportPoint(world);
        CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
        float scale = scaler ? scaler.scaleFactor : 1f;
        return new Vector2((viewport.x - 0.5f) * Screen.width / scale, (viewport.y - 0.5f) * Screen.height / scale);
    }
}
