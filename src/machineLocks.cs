/*
 * Picks the snap positions of the attached machine part from the x-ray mode: standLocks in mode 0,
 * bedLocks in mode 1, none otherwise. Update recomputes only when the mode differs from the one
 * last applied.
 */
using UnityEngine;

public class machineLocks : MonoBehaviour
{
    public xRaySettings xRay;

    public Vector3[] standLocks;
    public Vector3[] bedLocks;

    machinePart part;
    int prevMode;
    // Use this for initialization
    void Start()
    {
        part = GetComponent<machinePart>();
        // Applies the locks once here because prevMode starts at 0, so a starting mode 0 would
        // never trigger Update.
        UpdateLocks();
    }

    // Update is called once per frame
    void Update()
    {
        if (xRay.mode != prevMode)
        {
            UpdateLocks();
        }
    }

    void UpdateLocks()
    {
        if (xRay.mode == 0)
        {
            newSnaps(standLocks);
        }
        else if(xRay.mode == 1)
        {
            newSnaps(bedLocks);
        }
        else
        {
            // For other modes snapPositions is cleared while snapPos keeps its last value.
            part.snapPositions = null;
        }
        // Recording the applied mode stops Update from reapplying every frame.
        prevMode = xRay.mode;
    }

    void newSnaps(Vector3[] locks)
    {
        // An empty array turns snapping off instead of leaving an empty snap list.
        if (locks.Length > 0)
        {
            part.snapPositions = locks;
            part.snapPos = true;
        }
        else
        {
            part.snapPositions = null;
            part.snapPos = false;
        }
        return;
    }
}
