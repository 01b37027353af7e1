using UnityEngine;

/// <summary>
/// Logs the local rotation every frame.
/// </summary>
public class quatTest : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        Debug.Log(transform.localRotation);
    }
}
