/*
 * Turns this wheel about the vertical axis to face the average of its parent's recent positions,
 * updated in FixedUpdate only while the parent moves. The wheel therefore swings toward the recent
 * direction of travel and keeps its heading once the parent stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class trolleyWheel : MonoBehaviour
{
    public Transform parent;
    float frameCounter = 100;
    List<Vector3> posArray = new List<Vector3>();
    Vector3 posAvg = Vector3.zero;
    Vector3 prevPos;

    Vector3 lookPos;

    void Start()
    {
        lookPos = parent.position;
    }

    void FixedUpdate()
    {
        if (parent.position == prevPos)
        {
            lookPos = parent.position;
        }
        else
        {
            posAvg = Vector3.zero;
            posArray.Add(parent.position);

            // Caps the history. Adding the 100th position removes the oldest, so the average
            // covers at most 99 positions.
            if (posArray.Count >= frameCounter)
            {
                posArray.RemoveAt(0);
            }

            for(int i = 0; i < posArray.Count; i++)
            {
                posAvg += posArray[i];
            }

            posAvg /= posArray.Count;
            // Keeps the wheel's own height in the target, so only its yaw changes.
            transform.LookAt(new Vector3(posAvg.x, transform.position.y, posAvg.z));
        }
        prevPos = parent.position;
    }

}
