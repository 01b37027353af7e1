/*
 * Logs a fixed message whenever a collider enters this object's trigger.
 */
using UnityEngine;

public class wallTriggerTest : MonoBehaviour
{
   private void OnTriggerEnter()
    {
        Debug.Log("hello343");
    }
}
