/*
 * Hides its mesh while the free receiver object is active, and shows it otherwise.
 */
using UnityEngine;

public class tableReceiver : MonoBehaviour
{
    public GameObject freeReceiver;

    // Update is called once per frame
    void Update()
    {
        // activeSelf ignores parents, so an active freeReceiver under an inactive parent still
        // hides this mesh.
        if (freeReceiver.activeSelf)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = true;
        }
    }
}
