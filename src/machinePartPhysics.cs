/*
 * Moves a machine part through its Rigidbody instead of setting its transform directly. Each move
 * call sets the body's velocity along one fixed world axis, scaled by multi, the given speed and
 * mSpeed. rotateY sets the angular velocity about Y. Each stop call runs the base stop and then
 * zeroes both velocities.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]

public class machinePartPhysics : machinePart
{

    float multi = 1.5f;

    /// <summary>
    /// Scales rotation speed: rSpeed 100 with speed 1 gives 100 × 1 × 0.015 = 1.5 rad/s about Y.
    /// </summary>
    float rMulti = 0.015f;

    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        rb = GetComponent<Rigidbody>();
    }

    public override void moveX(float speed)
    {
        // The whole velocity is replaced, so only the most recent axis moves. For example, speed 1
        // with mSpeed 2 gives 1.5 × 1 × 2 = 3 units/s along +Z.
        rb.velocity = Vector3.forward * multi * speed * mSpeed;
    }

    public override void moveY(float speed)
    {
        rb.velocity = Vector3.up * multi * speed * mSpeed;
    }

    public override void moveZ(float speed)
    {
        rb.velocity = Vector3.left * multi * speed * mSpeed;
    }


    public override void rotateX(float speed)
    {
        
    }

    public override void rotateY(float speed)
    {
        rb.angularVelocity = new Vector3(0, rSpeed * speed * rMulti, 0);
    }

    /// <summary>
    /// Zeroing both linear and angular velocity means stopping any one axis halts all motion of the
    /// part.
    /// </summary>
    void sharedStop()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    public override void stopMoveX()
    {
        base.stopMoveX();
        sharedStop();
    }

    public override void stopMoveY()
    {
        base.stopMoveY();
        sharedStop();
    }

    public override void stopMoveZ()
    {
        base.stopMoveZ();
        sharedStop();
    }

    public override void stopRotateY()
    {
        base.stopRotateY();
        sharedStop();
    }
}
