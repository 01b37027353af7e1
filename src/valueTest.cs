using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class valueTest : MonoBehaviour
{
    public Toggle toggle;
    // Start is called before the first frame update
    void Start()
    {
        toggle = this.GetComponent<Toggle>();

        // Logs whether this object's Toggle is interactable at start.
        Debug.Log(toggle.interactable);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
