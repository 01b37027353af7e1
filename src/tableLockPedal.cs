/*
 * A lock button whose pedal tilts to activeRotation on x while active and lies flat otherwise.
 */
using UnityEngine;

public class tableLockPedal : lockButton
{
    public float activeRotation;

    /// <summary>
    /// LateUpdate runs after every Update, including lockButton's colour update.
    /// </summary>
    private void LateUpdate()
    {
        if (active)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(activeRotation, 0, 0));
        }
        else
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
    }
}
