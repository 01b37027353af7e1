/*
 * Moves and turns the top-level patient by editing topPatient's patientOffset and patientRotation,
 * which topPatient then applies relative to its parent. A UI start method sets an axis flag and a
 * speed. Update then applies a step each frame until the matching stop method clears the flag.
 * Each axis is clamped to startPos plus the minMove..maxMove window, and the rotation is wrapped
 * into 0..360.
 */
using UnityEngine;

public class movePatient : MonoBehaviour
{
    public topPatient Patient; //the top level patient GameObject
    public Vector3 maxMove; //how far each axis should move
    public Vector3 minMove;

    bool moveXtoggle, moveYtoggle, moveZtoggle, rotateToggle;
    /// <summary>
    /// This speed is shared by all four axes, and the latest start call sets it, so moving two axes
    /// at once uses the most recent speed for both.
    /// </summary>
    float toggleSpeed; //function will set speed to use in Update()
    float fastSpeed;

    void Start()
    {

    }

    void Update()
    {
        if (moveXtoggle)
        {
            moveX(toggleSpeed);
        }
        if (moveYtoggle)
        {
            moveY(toggleSpeed);
        }
        if (moveZtoggle)
        {
            moveZ(toggleSpeed);
        }
        if (rotateToggle)
        {
            rotate(toggleSpeed);
        }

        // fastSpeed is set after the moves, so a Shift press only takes effect from the next
        // frame. On the very first frame it is still 0, so that frame's steps add nothing.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            fastSpeed = 0.5f;
        }
        else
        {
            fastSpeed = 0.05f;
        }
    }

    public void moveX(float speed)
    {
        // A horizontal patient has its X direction inverted, which matches topPatient subtracting
        // patientOffset.x from the parent position in that mode.
        if (Patient.horizontal)
        {
            speed *= -1;
        }

        float xPos = Patient.patientOffset.x;
        xPos += Time.deltaTime * speed * fastSpeed;
        // For example, with startPos.x 0, maxMove.x 0.3 and minMove.x -0.3, x stays within
        // -0.3..0.3 however long the button is held.
        if (xPos > Patient.startPos.x + maxMove.x)
        {
            xPos = Patient.startPos.x + maxMove.x;
        }

        if (xPos < Patient.startPos.x + minMove.x)
        {
            xPos = Patient.startPos.x + minMove.x;
        }

        Vector3 tempOffset = Patient.patientOffset;
        Patient.patientOffset = new Vector3(xPos, tempOffset.y, tempOffset.z);
    }

    public void moveY(float speed)
    {
        float yPos = Patient.patientOffset.y;
        yPos += Time.deltaTime * speed * fastSpeed;
        if (yPos > Patient.startPos.y + maxMove.y)
        {
            yPos = Patient.startPos.y + maxMove.y;
        }

        if (yPos < Patient.startPos.y + minMove.y)
        {
            yPos = Patient.startPos.y + minMove.y;
        }

        Vector3 tempOffset = Patient.patientOffset;
        Patient.patientOffset = new Vector3(tempOffset.x, yPos, tempOffset.z);
    }

    public void moveZ(float speed)
    {
        float zPos = Patient.patientOffset.z;
        zPos += Time.deltaTime * speed * fastSpeed;
        if (zPos > Patient.startPos.z + maxMove.z)
        {
            zPos = Patient.startPos.z + maxMove.z;
        }

        if (zPos < Patient.startPos.z + minMove.z)
        {
            zPos = Patient.startPos.z + minMove.z;
        }

        Vector3 tempOffset = Patient.patientOffset;
        Patient.patientOffset = new Vector3(tempOffset.x, tempOffset.y, zPos);
    }

    public void rotate(float speed)
    {
        float yRot = Patient.patientRotation;
        if (!Patient.lockRotation)
        {
            // Rotation runs 300 times faster than the move rate. At speed 1 with Shift held, that
            // is 0.5 * 300 = 150 degrees per second.
            yRot += Time.deltaTime * speed * fastSpeed * 300;
        }

        // A single correction wraps the angle into 0..360; for example, 365 becomes 5 and -10
        // becomes 350.
        if (yRot >= 360f)
        {
            yRot -= 360f;
        }
        if (yRot < 0)
        {
            yRot += 360f;
        }

        Patient.patientRotation = yRot;
    }

    public void startMoveX(float speed)
    {
        moveXtoggle = true;
        toggleSpeed = speed;
    }
    public void stopMoveX()
    {
        moveXtoggle = false;
    }
    public void startMoveY(float speed)
    {
        moveYtoggle = true;
        toggleSpeed = speed;
    }
    public void stopMoveY()
    {
        moveYtoggle = false;
    }
    public void startMoveZ(float speed)
    {
        moveZtoggle = true;
        toggleSpeed = speed;
    }
    public void stopMoveZ()
    {
        moveZtoggle = false;
    }
    public void startRotate(float speed)
    {
        rotateToggle = true;
        toggleSpeed = speed;
    }
    public void stopRotate()
    {
        rotateToggle = false;
    }
}
