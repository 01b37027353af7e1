/*
 * Trigger-based collision response for a moving part. On entering a trigger it sets colliding and
 * turns off every move and rotate flag on all machine parts found at Start. While the overlap
 * lasts it asks the shared noPhysicsCollisionManager to push the last moved object back and flags
 * a collision. On exit it clears both flags. At Start it also makes physics ignore contacts
 * between this object's colliders and the manager's objectsToIgnore.
 */
using UnityEngine;

public class noPhysicsCollision : MonoBehaviour
{

    [HideInInspector]
    public bool colliding;

    Vector3 prevPos;
    Quaternion prevRot;
    Vector3 prevScale;

    noPhysicsCollisionManager colManager;

    Collider[] localColliders;

    machinePart[] machineParts;

    // Start is called before the first frame update
    void Start()
    {

        colManager = noPhysicsCollisionManager.Instance();
        // Found once at Start, so parts created later are not stopped by OnTriggerEnter.
        machineParts = FindObjectsOfType(typeof(machinePart)) as machinePart[];

        prevPos = transform.localPosition;
        prevRot = transform.localRotation;
        prevScale = transform.localScale;

        localColliders = GetComponents<Collider>();

        updateIgnores();


    }

    /// <summary>
    /// If this is called before Start has run, it runs Start first, which fetches the manager and
    /// colliders and then calls back into this method.
    /// </summary>
    public void updateIgnores()
    {
        if (colManager == null)
        {
            Start();
        } else
        {
            foreach (Collider c in colManager.objectsToIgnore)
            {
                foreach (Collider loc in localColliders)
                {
                    // Each pair of a manager collider and a local collider is ignored, so n
                    // manager colliders and m local colliders make n × m calls.
                    Physics.IgnoreCollision(c, loc, true);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        colliding = true;

        for (int i = 0; i < machineParts.Length; i++)
        {
            machineParts[i].moveXon = false;
            machineParts[i].moveYon = false;
            machineParts[i].moveZon = false;
            machineParts[i].rotateXon = false;
            machineParts[i].rotateYon = false;
            machineParts[i].rotateZon = false;
        }

    }

    /// <summary>
    /// Runs on every physics step while overlapping, so the push-back repeats until the overlap
    /// ends.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        
        colManager.moveBack();
        colManager.collisionHappening = true;

    }

    private void OnTriggerExit()
        {
            colliding = false;
            colManager.collisionHappening = false;
        }

}
