using System.Collections;
using UnityEngine;

/// <summary>
/// Eases outValue from one value to another over a short time, as a coroutine run by its owner.
/// The owner copies outValue while lerping is true.
/// </summary>
public class valueLerp
{
    public bool lerping;
    public float outValue;
    const float duration = 0.5f;

    // Each lerpV takes a new run number; an older run stops when it sees it is no longer the latest.
    int run;
    float start, end, elapsed;

    public IEnumerator lerpV(float from, float to)
    {
        int myRun = ++run;
        // A reset button restarts this every frame it is held. A restart towards the same end
        // carries on the running ease, so holding does not slow it down.
        if (!lerping || to != end)
        {
            start = from;
            elapsed = 0;
        }
        end = to;
        lerping = true;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            outValue = Mathf.SmoothStep(start, end, elapsed / duration);
            yield return null;
            if (myRun != run)
            {
                yield break;
            }
        }

        // The end value stays out for one frame with lerping still true, so the owner copies it.
        outValue = end;
        yield return null;
        if (myRun == run)
        {
            lerping = false;
        }
    }
}
