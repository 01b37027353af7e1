using UnityEngine;

/// <summary>
/// Vector helpers.
/// </summary>
public class vectorOperators
{
    /// <summary>
    /// The point of segment a-b nearest to p, clamped to the ends. A zero-length segment gives a.
    /// </summary>
    public static Vector3 ClosestPointOnLine(Vector3 a, Vector3 b, Vector3 p)
    {
        Vector3 ab = b - a;
        float lengthSqr = ab.sqrMagnitude;
        if (lengthSqr == 0)
        {
            return a;
        }
        float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / lengthSqr);
        return a + ab * t;
    }
}
