/*
 * Swaps the patient's look between its normal body parts and a bone view. on hides dudeParts and
 * shows the bone meshes, off does the reverse, and toggle picks between them by whether this
 * GameObject is active.
 */
using UnityEngine;

public class skeleton : MonoBehaviour
{
    public GameObject[] dudeParts;
    public GameObject[] bones;

    void Start()
    {
        // The object starts inactive, so the normal body parts show by default.
        gameObject.SetActive(false);
        off();
    }

    public void toggle()
    {
        if (gameObject.activeSelf)
        {
            off();
        }
        else
        {
            on();
        }
    }

    public void on()
    {
        gameObject.SetActive(true);
        foreach (GameObject body in dudeParts)
        {
            body.SetActive(false);
        }

        foreach (GameObject bone in bones)
        {
            if (bone != null)
            {
                bone.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    public void off()
    {
        gameObject.SetActive(false);
        foreach (GameObject body in dudeParts)
        {
            body.SetActive(true);
        }

        foreach (GameObject bone in bones)
        {
            if (bone != null)
            {
                bone.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Ties the bone meshes to this object's active state, so deactivating it by any route also
    /// hides them; unassigned bone slots are skipped.
    /// </summary>
    void OnDisable()
    {
        foreach (GameObject bone in bones)
        {
            if (bone != null)
            {
                bone.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }

    void OnEnable()
    {
        foreach (GameObject bone in bones)
        {
            if (bone != null)
            {
                bone.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }
}
