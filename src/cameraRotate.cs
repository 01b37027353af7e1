/*
 * Turns the object with the mouse while the right button is held. Yaw builds up in xRot and pitch
 * in yRot, and each LateUpdate rebuilds the rotation from them. Pitch is clamped every frame.
 * rotateCamX, rotateCamY and resetCamera only change the stored angles, and those take effect on
 * the next LateUpdate.
 */
using UnityEngine;

public class cameraRotate : MonoBehaviour
{
    public bool rotX = true;
    public bool rotY = true;

    public float mouseSpeed=80;
    public float clickAmount = 10;

    public float yMin = -80f;
    public float yMax = 80f;

    public float smoothTime = 10f;

    /// <summary>
    /// Starting Euler angles, kept so resetCamera can return to them.
    /// </summary>
    private Vector3 originalRot;

    public float xRot;
    public float yRot;

    void Start()
    {
        originalRot = transform.eulerAngles;
        Vector3 temp = transform.eulerAngles;
        // xRot takes the Y (yaw) angle and yRot takes the X (pitch) angle; every later use keeps
        // that pairing.
        xRot = temp.y;
        yRot = temp.x;
    }

    private void LateUpdate()
    {

        if(Input.GetMouseButton(1))
        {
            // The 0.02 factor scales the axis delta; for example, a delta of 1 at mouseSpeed 80
            // adds 1.6 degrees.
            xRot += Input.GetAxis("Mouse X") * mouseSpeed * 0.02f;
            yRot -= Input.GetAxis("Mouse Y") * mouseSpeed * 0.02f;
        }

        // The clamp runs every frame, so pitch steps from rotateCamY are also held within
        // yMin..yMax.
        yRot = ClampAngle(yRot, yMin, yMax);

        Vector3 oldRot = transform.eulerAngles;

            Quaternion rot = new Quaternion();

            // With only rotX set, pitch follows yRot and yaw keeps its current value. With only
            // rotY set, yaw follows xRot and pitch keeps its current value. With neither set, the
            // current angles are reapplied unchanged.
            if (rotX && rotY)
            {
                rot = Quaternion.Euler(yRot, xRot, 0);
            }
            else if (rotX)
            {
                rot = Quaternion.Euler(yRot, oldRot.y, 0);
            }
            else if (rotY)
            {
                rot = Quaternion.Euler(oldRot.x, xRot, 0);
            }
            else
            {
                rot = Quaternion.Euler(oldRot);
            }

            transform.rotation = rot;
    }

    private float ClampAngle(float angle, float min, float max)
    {
        // Wraps by one turn past ±180 before clamping, so Euler angles of 0..360 read as -180..180.
        // For example, 350 becomes -10.
        if (angle < -180F)
        {
            angle += 360F;
        }

        if (angle > 180F)
        {
            angle -= 360F;
        }

        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// A direction of -1 with clickAmount 10 lowers yaw by 10 degrees.
    /// </summary>
    public void rotateCamX(int direction)
    {
        xRot += clickAmount * direction;
    }

    public void rotateCamY(int direction)
    {
        yRot += clickAmount * direction;
    }


    /// <summary>
    /// Yaw and pitch go back to the angles read in Start, and the next LateUpdate applies them.
    /// </summary>
    public void resetCamera()
    {
        xRot = originalRot.y;
        yRot = originalRot.x;
    }
}
