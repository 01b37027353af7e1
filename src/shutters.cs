/*
 * Every frame, maps cArmSettings' shutter rotation, shutter position, iris and zoom onto the
 * collimator model through valueOperators.setRange. It turns the shutter rotator, slides the two
 * shutters in mirror image, turns every iris blade, and sets the light distance and x-ray camera
 * field of view from per-zoom tables.
 */
using UnityEngine;

public class shutters : MonoBehaviour
{

    public Transform leftShutter;
    public Transform rightShutter;
    public Transform shutterRotator;

    public float shutterMax;
    float shutterMin;

    public Transform[] iris;
    float irisMax;

    cArmSettings settings;

    public float[] lightZooms;

    public Camera xrayCamera;
    public float[] cameraAngles;

    public Transform lightParent;

    // Start is called before the first frame update
    void Start()
    {
        settings = cArmSettings.Instance();
        // The model's pose at Start supplies one end of each range: iris[0]'s starting Y angle and
        // the left shutter's starting Z.
        irisMax = iris[0].localEulerAngles.y;
        shutterMin = leftShutter.localPosition.z;
    }

    // Update is called once per frame
    void Update()
    {
        float newRot = valueOperators.setRange(settings.shutterRot, -90, 90, -1, 1);
        shutterRotator.localEulerAngles = new Vector3(0, newRot, 0);

        float newShutterPos = valueOperators.setRange(settings.shutterPos, shutterMin, shutterMax, 0, 1);
        leftShutter.localPosition = new Vector3(0, 0, newShutterPos);
        // The right shutter uses negated limits, so it moves opposite to the left one.
        newShutterPos = valueOperators.setRange(settings.shutterPos, -shutterMin, -shutterMax, 0, 1);
        rightShutter.localPosition = new Vector3(0, 0, newShutterPos);

        float newIrisPos = valueOperators.setRange(settings.iris, irisMax, 360, 0, 1);
        for (int i = 0; i < iris.Length; i++)
        {
            iris[i].localEulerAngles = new Vector3(0, newIrisPos, 0);
        }

        // zoom indexes both lightZooms and cameraAngles, so each array needs an entry for every
        // zoom value used; zoom 2 needs at least three entries.
        lightParent.localPosition = new Vector3(0, 0, lightZooms[settings.zoom]);

        xrayCamera.fieldOfView = cameraAngles[settings.zoom];
    }
}
