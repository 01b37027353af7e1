using UnityEngine;

/// <summary>
/// Matrix helpers.
/// </summary>
public class matrixOperators
{
    /// <summary>
    /// Writes a TRS matrix back into the transform's local position, rotation and scale. Assumes
    /// no shear.
    /// </summary>
    public static void SetTransformFromMatrix(Transform t, ref Matrix4x4 m)
    {
        Vector3 x = m.GetColumn(0);
        Vector3 y = m.GetColumn(1);
        Vector3 z = m.GetColumn(2);
        t.localPosition = m.GetColumn(3);
        // Forward is column 2 and up column 1; their lengths do not matter to LookRotation.
        t.localRotation = Quaternion.LookRotation(z, y);
        t.localScale = new Vector3(x.magnitude, y.magnitude, z.magnitude);
    }
}
