/*
 * Each time it is enabled, asks the assigned ignoreCollision to reapply its pairs and tells every
 * noPhysicsCollision in the scene to update its ignores.
 */
using UnityEngine;

public class ignoreCollisionOnEnable : MonoBehaviour
{
    public ignoreCollision parentScript;

    private void OnEnable()
    {
        if(parentScript != null)
        {
            parentScript.UpdateIgnoreCollision();
        }

        // FindObjectsOfType finds only active objects and scans the scene on every enable.
        foreach (noPhysicsCollision ig in FindObjectsOfType<noPhysicsCollision>())
        {
            ig.updateIgnores();
        }
    }
}
