/*
 * Sets three clock hands from the local system time every frame by turning each about its local X
 * axis.
 */
using UnityEngine;
using System;

public class clock : MonoBehaviour
{
    public Transform hourHand;
    public Transform minuteHand;
    public Transform secondHand;

    // Update is called once per frame
    void Update()
    {
        DateTime now = DateTime.Now;

        // Each second or minute is 6 degrees and each hour 30 degrees. Hands jump rather than
        // sweep. Hour runs 0..23, so 15 gives -450 degrees, the same angle as 3 o'clock.
        secondHand.localRotation = Quaternion.Euler(now.Second * -6, 0, 0);
        minuteHand.localRotation = Quaternion.Euler(now.Minute * -6, 0, 0);
        hourHand.localRotation = Quaternion.Euler(now.Hour * -30, 0, 0);
    }
}
