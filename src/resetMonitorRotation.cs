using UnityEngine;

/// <summary>
/// Keeps the monitor unrotated while it is being placed.
/// </summary>
public class resetMonitorRotation : MonoBehaviour
{
    public placeObject placing;
    // Update is called once per frame
    void Update()
    {
        if (placing.placingObject)
        {
            transform.localRotation = Quaternion.identity;
        }
    }
}
