/*
 * Places this object along a polyline of linePoints according to cArmSettings.surgeonPosition, a
 * 0–1 fraction of the line's total length. While startMove is in effect it also advances that
 * fraction at a steady rate. Start measures each segment and the total. Update finds the segment
 * that holds the fraction's distance and interpolates within it, turning the object so its right
 * axis points back along the segment.
 */
using UnityEngine;

public class surgeonPosition : MonoBehaviour
{

    cArmSettings settings;
    public Transform[] linePoints;

    float lineTotalLength;
    float[] lengths;


    bool moving;

    float moveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        settings = cArmSettings.Instance();

        // Needs at least two points. Lengths are measured once here, so points that move later are
        // placed using their old segment lengths.
        lengths = new float[linePoints.Length - 1];

        lineTotalLength = 0;

        for (int i = 0; i < linePoints.Length - 1; i++)
        {
            lineTotalLength += Vector3.Distance(linePoints[i].position, linePoints[i + 1].position);
            lengths[i] = Vector3.Distance(linePoints[i].position, linePoints[i + 1].position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 linePos = linePoints[0].position;

        float zeroToReduce = 0;

        // Distance along the line. With segments of 2 and 4, a position of 0.5 gives 3, which
        // falls in the second segment (2 to 6).
        float checkVal = settings.surgeonPosition * lineTotalLength;

        for (int i = 0; i < lengths.Length; i++)
        {
            float newPosition = valueOperators.setRange(settings.surgeonPosition * lineTotalLength, 0, 1, zeroToReduce, zeroToReduce + lengths[i]);

            // A distance exactly on a joint matches both segments. The loop keeps going, so the
            // later segment wins: 2 matches 0–2 and 2–6 and ends on the second.
            if (checkVal >= zeroToReduce && checkVal <= zeroToReduce + lengths[i])
            {
                linePos = Vector3.Lerp(linePoints[i].position, linePoints[i + 1].position, newPosition);
                transform.right = (linePoints[i].position - linePoints[i + 1].position).normalized;
            }

            zeroToReduce += lengths[i];
            
        }
        transform.position = linePos;

        // Moving runs after placement, so a change made here shows on the next frame.
        if (moving)
        {
            moveSurgeon(moveSpeed);
        }
    }

    public void startMove(float speed)
    {
        moving = true;
        moveSpeed = speed;
    }

    public void stopMove()
    {
        moving = false;
    }

    void moveSurgeon(float speed)
    {
        // At speed 1 the whole line takes 15 seconds; negative speeds move backwards.
        settings.surgeonPosition += Time.deltaTime / 15 * speed;

        // Wraps around: reaching 1 jumps to 0 and reaching 0 jumps to 1.
        if (settings.surgeonPosition >= 1)
        {
            settings.surgeonPosition = 0;
        } else if (settings.surgeonPosition <= 0)
        {
            settings.surgeonPosition = 1;
        }
    }
}
