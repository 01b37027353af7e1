/*
 * Hides its object on wake and whenever the left mouse button is released, so the panel closes
 * after any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class dropDownPanelSub : MonoBehaviour
{
    bool open = false;
    private void Awake()
    {
        this.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            this.gameObject.SetActive(false);
        }
    }
}
