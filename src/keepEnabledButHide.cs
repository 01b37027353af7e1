/*
 * Shows the mesh renderer when the component is enabled and hides it when disabled, calling
 * SetActive(true) on its object in both cases.
 */
using UnityEngine;

public class keepEnabledButHide : MonoBehaviour
{
    private void OnEnable()
    {
        gameObject.SetActive(true);
        GetComponent<MeshRenderer>().enabled = true;
    }

    private void OnDisable()
    {
        gameObject.SetActive(true);
        GetComponent<MeshRenderer>().enabled = false;
    }
}
