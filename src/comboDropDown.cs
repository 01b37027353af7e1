using UnityEngine;

/// <summary>
/// Meant for the drop-down panel object, placed under a comboBox.
/// </summary>
public class comboDropDown : MonoBehaviour
{
    private bool panelOpen;
    private comboBox comboParent;


    private void Awake()
    {
        
        comboParent = GetComponentInParent<comboBox>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Panel is treated as open from the frame after it first becomes active, because the flag
        // is set at the end.
        if (panelOpen)
        {
            // Parent to combobox's parent.
			// Therefore, dropdown panel will display above the other elements.
            transform.SetParent(comboParent.transform.parent);
            // Later siblings draw on top, so the panel is drawn over the combo box's siblings.
            transform.SetAsLastSibling();


            // Any left-button release closes the panel, wherever it happens.
            if (Input.GetMouseButtonUp(0))
            {
                gameObject.SetActive(false);
                panelOpen = false;
            }
        } else
        {
            // Set this object as the last child to the combobox to return positioning order.
            transform.SetParent(comboParent.transform);
        }

        if(gameObject.activeSelf)
        {
            panelOpen = true;
        }
    }

	// Set as the last child when been disabled.
    private void OnDisable()
    {
        // Returns the panel under the combo box whenever it is hidden or destroyed.
        transform.SetParent(comboParent.transform);
    }
}
