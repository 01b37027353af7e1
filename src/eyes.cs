using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
    This class really enhances the fluid look and feel of the artificial patient and enables them to respond dynamically to the game,
    the patient looks around and blinks at random intervals.
*/

public class eyes : MonoBehaviour
{
    public float blinkTime = .15f; //how long a blink should take at max
    public float eyeBlinkAmount = 24; //How far a blink should move

    public Transform camera;
    public Transform headJoint;
    public Transform leftEye;
    public Transform rightEye;
    public Transform eyeTarget;

    public Transform leftEyeJoint;
    public Transform rightEyeJoint;

    public AnimationCurve blinkCurve;

    public bool zMoveTarget;
    public bool blinkZ;

    Vector3 eyelidStartRotL;
    Vector3 eyelidStartRotR;
    Vector3 targetStartPos;

    float fixedTime = 1000f; //how far in the timer variable until this class updates

    float variableTime; //a length of time has to elapse before this gameobject can do anything, this is the variable amount of time this update will take
    float timer;

    float blinkTimer;
    float blinkTimer2;
    float blinkTimeBetween;

    void Start()
    {
        if (camera == null)
        {
            camera = Camera.main.transform;
        }

        eyelidStartRotL = leftEyeJoint.localRotation.eulerAngles;
        eyelidStartRotR = rightEyeJoint.localRotation.eulerAngles;

        targetStartPos = eyeTarget.localPosition;

        timer = 0;
        blinkTimer = 0;
        blinkTimer2 = 0;
    }

    //Regular update to set variables and timers, the blinking itself is a coroutine
    void Update()
    {

        // A new random threshold is drawn every frame, so the wait is not fixed. When the draw is
        // below 1000 the fixed threshold of 1000 is used instead.
        variableTime = Random.Range(0, 3000);

        // The cast applies to timer, so time is truncated to whole seconds before scaling.
        // Example: timer 0.9 gives 0, and timer 1.2 gives 1600, which passes the threshold of
        // 1000.
        int myTime = (int)timer * 1600;

        //To define the goal of the timer variables more clearly:
        //The timer has to pass the larger of the fixed time and the random variable time,
        //Then update the eyes (which just decides the location of the eye target and moves it so it appears that the patient is looking at different stuff)
        if (variableTime < fixedTime)
        {
            if (myTime > fixedTime)
            {
                updateEyes();
            }
        }
        else
        {
            if (myTime > variableTime)
            {
                updateEyes();
            }
        }

        timer += Time.deltaTime;

        // blinkTimeBetween starts at 0, so the first blink starts right away.
        if (blinkTimer2 > blinkTimeBetween)
        {
            // All blinks share blinkTimer. If a blink starts while another is still running, the
            // reset here restarts the running one, and both coroutines advance the same timer.
            blinkTimer = 0;
            StartCoroutine(blinkRoutine());
            blinkTimeBetween = Random.Range(.2f, 3);
            blinkTimer2 = 0;
        }
        else
        {
            blinkTimer2 += Time.deltaTime;
        }
    }

    //Randomly makes the patient look either at a random point or at the camera (player's head)
    void updateEyes()
    {
        int lookSwitch = Random.Range(0, 2);
        if (lookSwitch >= 1)
        {
            moveTargetRandom();
        }
        else
        {
            moveTargetPlayer();
        }

        leftEye.LookAt(eyeTarget);
        rightEye.LookAt(eyeTarget);

        timer = 0;
        //reset time
    }


    //Moves the eye target to a random point in front of the head
    void moveTargetRandom()
    {
        float XValue = Random.Range(-.5f, .5f);
        float YValue = Random.Range(-.5f, .5f);
        // The target is reparented on each move, so its position is local to the head here and
        // local to the camera in moveTargetPlayer.
        eyeTarget.parent = headJoint;

        if (zMoveTarget)
        {
            eyeTarget.localPosition = new Vector3(XValue, targetStartPos.y, YValue);
        }
        else
        {
            eyeTarget.localPosition = new Vector3(YValue, XValue, targetStartPos.z);
        }
    }

    void moveTargetPlayer()
    {
        eyeTarget.parent = camera;

        float XValue = Random.Range(-.05f, .05f);
        float YValue = Random.Range(-.08f, .01f);

        eyeTarget.localPosition = new Vector3(YValue, XValue, 0);
    }

    /*
    The start rotations of the eye joints are first defined within the "eyelidStartRot" variables.
    Then the variable eyeBlinkAmount is scaled along the animation curve (blinkCurve) over the time of blinkTime.

    With the given curve, the eyes start to close, reaching the maximum around the middle of the curve, then
    open again by the end of blinkTime.
    */
    IEnumerator blinkRoutine()
    {
        while (blinkTimer < blinkTime)
        {
            // The curve is sampled over 0 to 1 of blinkTime and scaled to the full eyelid swing of
            // eyeBlinkAmount degrees.
            float currentBlinkAmount = blinkCurve.Evaluate(blinkTimer / blinkTime) * eyeBlinkAmount;



            //Depending upon the current blink setup, the rotation will either close the eye on the z axis (blinkZ)
            //or close the eye on the y axis (if it does not)
            if (blinkZ)
            {
                rightEyeJoint.localRotation = Quaternion.Euler(new Vector3(eyelidStartRotR.x, eyelidStartRotR.y, eyelidStartRotR.z + currentBlinkAmount));
                leftEyeJoint.localRotation = Quaternion.Euler(new Vector3(eyelidStartRotL.x, eyelidStartRotL.y, eyelidStartRotL.z + currentBlinkAmount));
            }
            else
            {
                rightEyeJoint.localRotation = Quaternion.Euler(new Vector3(eyelidStartRotR.x, eyelidStartRotR.y + currentBlinkAmount, eyelidStartRotR.z));
                leftEyeJoint.localRotation = Quaternion.Euler(new Vector3(eyelidStartRotL.x, eyelidStartRotL.y + currentBlinkAmount, eyelidStartRotL.z));
            }


            blinkTimer += Time.deltaTime;
            yield return null;
        }
        // Once the loop ends, the last curve sample may not be exactly zero, so the lids are reset
        // to their start rotation directly.
        blinkTimer = 0;
        //Once complete, the timer is reset and the eyelids return to their start rotation.

        leftEyeJoint.localRotation = Quaternion.Euler(eyelidStartRotL);
        rightEyeJoint.localRotation = Quaternion.Euler(eyelidStartRotR);
    }

}
