/*
 * Tilts the pedal to activeRotation on x while held, and flattens it on release or when disabled.
 */
using UnityEngine;

public class tableHeightPedal : controllerButton
{
    public float activeRotation;
    public override void onClickHold()
    {
        transform.localRotation = Quaternion.Euler(new Vector3(activeRotation, 0, 0));
    }
    public override void onClickUp()
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    private void OnDisable()
    {
        // Resetting on disable keeps it from staying tilted if it is disabled mid-hold.
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }
}
