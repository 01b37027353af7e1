using UnityEngine;

/*
    Currently only used for the smile joints, this enables a quick lerp for facial expressions
*/
public class expression : MonoBehaviour
{

    public Transform leftMouth;
    public Transform rightMouth;

    public Vector3 maxSmile;
    public float lerpSpeed = .5f;

    float time;
    float timeTrigger;

    Vector3 nextSmile;

    Quaternion leftStartRot;
    Quaternion rightStartRot;

    float lerpTime;

    Vector3 prevSmile;

    void Start()
    {
        leftStartRot = leftMouth.localRotation;
        rightStartRot = rightMouth.localRotation;
    }

    void Update()
    {

        Vector3 currentSmile = new Vector3(0, 0, 0);

        // When the random interval ends, the smile reached so far becomes the new start, and a
        // fresh target and interval are drawn.
        if (time > timeTrigger)
        {
            prevSmile = Vector3.Lerp(prevSmile, nextSmile, lerpTime * lerpSpeed);

            nextSmile = maxSmile * Random.Range(0f, 1f);
            timeTrigger = Random.Range(.5f, 4f);
            time = 0;
            lerpTime = 0;
        }

        // Lerp clamps t to 1, so with lerpSpeed 0.5 the target is reached after 2 seconds and held
        // until the next trigger.
        currentSmile = Vector3.Lerp(prevSmile, nextSmile, lerpTime * lerpSpeed);

        // Both corners get the same euler offset on top of their own start rotation.
        leftMouth.localRotation = leftStartRot * Quaternion.Euler(currentSmile);
        rightMouth.localRotation = rightStartRot * Quaternion.Euler(currentSmile);

        time += Time.deltaTime;
        lerpTime += Time.deltaTime;
    }
}
