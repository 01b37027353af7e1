using UnityEngine;

/// <summary>
/// Order 1 runs after default-order scripts, so their Awake sees the original hierarchy.
/// </summary>
[DefaultExecutionOrder(1)]
public class parentAtRuntime : MonoBehaviour
{
    public Transform parent;

    // Start is called before the first frame update
    void Awake()
    {
        // Reparenting keeps the current world pose.
        transform.parent = parent;
    }
}
