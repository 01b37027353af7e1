/*
 * Shared collision state for objects that use noPhysicsCollision. It holds the colliders they
 * ignore, the transform moved last with its direction, and the collisionHappening flag. Outside
 * gold mode (standardsManager.goldBool false), Update shows the warning while a collision is
 * flagged, and moveBack reverses one frame's worth of the last move. Instance finds the scene's
 * manager and caches it.
 */
using UnityEngine;

public class noPhysicsCollisionManager : MonoBehaviour
{

    public Collider[] objectsToIgnore;

    public Transform lastMoved;

    /// <summary>
    /// Direction of the last move. It is read as Euler degrees per second when rotation is true,
    /// and as a local-space translation otherwise.
    /// </summary>
    public Vector3 lastDir;

    public bool rotation;

    public bool collisionHappening;
    public bool moveOnCollision = true;
    public AudioSource bumpSound;
    public collisionWarning warning;

    // Update is called once per frame
    void Update()
    {
        if (!standardsManager.goldBool)
        {
            if (collisionHappening)
            {
                warning.collided();
            }
        }
    }

    public void moveBack()
    {
        if (!standardsManager.goldBool)
        {
            // Push-back is skipped in mode 2 and while placeObject has turned moveOnCollision off
            // during placement.
            if (modes.mode != 2 && moveOnCollision)
            {
                if (lastMoved != null)
                {
                    if (rotation)
                    {
                        // For example, lastDir (0,1,0) at 60 fps turns the object back about 20/60
                        // ≈ 0.33 degrees per call.
                        lastMoved.Rotate(lastDir * Time.deltaTime * 20 * -1);
                    } else
                    {
                        // Translate uses the object's own space, so lastDir (0,0,1) at 60 fps
                        // moves it about 0.0167 units back along its local Z.
                        lastMoved.Translate(lastDir * Time.deltaTime * -1);
                    }
                }
            }
        }
    }

    private static noPhysicsCollisionManager noColManager;

    public static noPhysicsCollisionManager Instance()
    {

        // Unity's overloaded null check also treats a destroyed manager as missing, so a new one
        // is looked up.
        if (!noColManager)
        {
            noColManager = FindObjectOfType(typeof(noPhysicsCollisionManager)) as noPhysicsCollisionManager;
        }

        return noColManager;

    }
}
