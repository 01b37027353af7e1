/*
 * Clamps and compares angles in degrees, first moving values above 180 down by 360, so angles just
 * under 360 count as small negatives.
 */
using UnityEngine;

public class limitRotation
{
    /// <summary>
    /// Example: input 350, min 330, max 30 become -10, -30, 30. The clamp keeps -10, clamped is
    /// false, and -10 is returned as 350.
    /// </summary>
    public static float clampRotation(float input, float min, float max, out bool clamped)
    {
        if(input > 180)
        {
            input -= 360;
        }

        if(max > 180)
        {
            max -= 360;
        }

        if(min > 180)
        {
            min -= 360;
        }

        float outVal = Mathf.Clamp(input, min, max);

        clamped = false;

        // clamped is also true when the input equals a limit exactly.
        if((input >= max) | (input <= min))
            {
            clamped = true;
        }

        // Negative results are returned in 0..360 form, the range Unity reports Euler angles in.
        if((outVal < 0))
        {
            outVal += 360;
        }

        return outVal;
    }

    /// <summary>
    /// Example: 350 against 10 compares -10 with 10, so 350 is not greater.
    /// </summary>
    public static bool isRotGreater(float input, float check)
    {
        if (input > 180)
        {
            input -= 360;
        }

        if (check > 180)
        {
            check -= 360;
        }

        bool tempRes = false;

        if(input > check)
        {
            tempRes = true;
        }

        return tempRes;
    }

    public static bool isRotLess(float input, float check)
    {
        if (input > 180)
        {
            input -= 360;
        }

        if (check > 180)
        {
            check -= 360;
        }

        bool tempRes = false;

        if (input < check)
        {
            tempRes = true;
        }

        return tempRes;
    }

}
