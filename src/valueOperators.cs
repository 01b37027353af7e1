/// <summary>
/// Value helpers.
/// </summary>
public class valueOperators
{
    /// <summary>
    /// Maps value linearly from oldMin..oldMax onto newMin..newMax. Not clamped: callers clamp
    /// first. Swapping the two ranges gives the inverse mapping.
    /// </summary>
    public static float setRange(float value, float newMin, float newMax, float oldMin, float oldMax)
    {
        return newMin + (value - oldMin) * (newMax - newMin) / (oldMax - oldMin);
    }
}
