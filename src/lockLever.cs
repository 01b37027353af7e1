/*
 * Swings a lever between its starting rotation and activeRotation whenever the inherited active
 * flag changes. On click release it copies its active state to an optional sister lever and
 * restarts both animations.
 */
using UnityEngine;

public class lockLever : lockButton
{

    public Vector3 activeRotation;

    /// <summary>
    /// Interpolation factor kept in 0..1. Start sets it to 1 so the lever sits at its end pose from
    /// the first frame, and a click resets it to 0.
    /// </summary>
    public float lerpTimer = 1;

    Vector3 startRot;


    public override void Start()
    {
        base.Start();
        startRot = transform.localEulerAngles;
        lerpTimer = 1;
    }

    public override void Update()
    {

        base.Update();

        if (active)
        {
            transform.localEulerAngles = Vector3.Lerp(startRot, activeRotation, lerpTimer);
        } else
        {
            transform.localEulerAngles = Vector3.Lerp(activeRotation, startRot, lerpTimer);
        }

        // Advances 10 per second, so after a click the swing finishes in about 0.1 s.
        lerpTimer += (Time.deltaTime * 10);
        lerpTimer = Mathf.Clamp01(lerpTimer);
    }

    public override void onClickUp()
    {
        base.onClickUp();

        lerpTimer = 0;

        // This runs after base.onClickUp, so the sister copies whatever active value the base call
        // leaves.
        if (sisterLever != null)
        {
            sisterLever.lerpTimer = 0;

            if (active)
            {
                sisterLever.active = true;
            }
            else
            {
                sisterLever.active = false;
            }
        }
    }

    public lockLever sisterLever;
}
