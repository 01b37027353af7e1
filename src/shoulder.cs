using UnityEngine;

/// <summary>
/// Drives the shoulder from the elbow's height and forward offset, read with the patient reset to
/// world alignment.
/// </summary>
public class shoulder : MonoBehaviour
{
    public Transform patientParent;
    public Transform armJoint; //the elbow joint used to determine mapping between arm and shoulder joints
    public float heightMin; //minimum and maximum height of elbowJoint
    public float heightMax;
    public float zMin; //....shifted forward or backward
    public float zMax;
    public Vector3 upMax; //roration with elbow fully raised up
    public Vector3 upMin;
    public Vector3 forwardMax;
    public Vector3 forwardMin;

    Vector3 shoulderPos, elbowPos;

    [HideInInspector]
    public Vector3 startRotation;

    Quaternion currentPatientRot;
    Transform currentPatientPos;

    float prevHeightDiff, prevZDiff;

    void Awake()
    {
        startRotation = transform.localRotation.eulerAngles;
    }

    // a temp fix for shoulder rotation should be some kind of reduced matrix math here
    //had a difficult time getting muliplying vectors with quaternions because of how Unity stores values
    //readjusting patient to origin first avoids the randomness, but is a less distributable solution 
    void Update()
    {
        //adjust shoulder to zero so elbow goes to zero
        float newHeightDiff = -99999; //set to some nonsense number
        float newZDiff = 99999;

        int maxIterations = 100;
        int i = 0;
        // Repeats until both normalized values stop changing, at most 100 times, since turning the
        // shoulder moves the elbow.
        while ((prevZDiff != newZDiff || newHeightDiff != prevHeightDiff) && i < maxIterations)
        {
            currentPatientRot = patientParent.rotation;
            // Zeroes the patient rotation so world-space differences match the unrotated rig; it
            // is restored below.
            patientParent.rotation = Quaternion.identity;

            shoulderPos = transform.position;
            elbowPos = armJoint.position;

            newHeightDiff = elbowPos.y - shoulderPos.y;
            float heightRange = heightMax - heightMin;
            heightRange = 1f / heightRange;

            // Maps height to 0..1 over the range; e.g. min 0.1, max 0.3 and a difference of 0.2
            // gives 0.5. heightMax must differ from heightMin.
            newHeightDiff = (newHeightDiff - heightMin) * heightRange;

            newZDiff = elbowPos.z - shoulderPos.z;
            float zRange = zMax - zMin;
            zRange = 1f / zRange;

            newZDiff = (newZDiff - zMin) * zRange;

            //using lerps instead of multiplying vectors (pain) 
            Vector3 rotUpMax = startRotation + upMax;
            Vector3 rotUpMin = startRotation + upMin;
            Vector3 rotForwardMax = startRotation + forwardMax;
            Quaternion heightRot = Quaternion.Euler(Vector3.Lerp(rotUpMin, rotUpMax, newHeightDiff));
            Quaternion zRot = Quaternion.Euler(Vector3.Lerp(startRotation + forwardMin, rotForwardMax, newZDiff));

            // Height weights the blend: 0 gives the forward pose, 1 the raised pose.
            transform.localRotation = Quaternion.Lerp(zRot, heightRot, newHeightDiff);

            patientParent.rotation = currentPatientRot;

            prevHeightDiff = newHeightDiff;
            prevZDiff = newZDiff;
            i++;
        }
    }
}
