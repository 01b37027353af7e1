using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Custom combobox user interface component.
/// </summary>
public class comboBox : MonoBehaviour
{

    #region Variables

    /// <summary>
    /// Object to use for instantiating new option buttons.
    /// </summary>
    public GameObject optionButton;

    /// <summary>
    /// Transform of the drop down panel to instantiate option buttons.
    /// </summary>
    public Transform dropDownPanel;

    /// <summary>
    /// Order must match the buttons' sibling order, since each button's id is its sibling index.
    /// </summary>
    public comboOptionButton[] optionButtons;

    public Color selectionColour = Color.gray;

    /// <summary>
    /// Values outside the options are reset to 0 each frame while options exist.
    /// </summary>
    public int selection = 0;

    public Text selectedText;

    /// <summary>
    /// Receives the clicked option's index.
    /// </summary>
    public delegate void OnChange(int selected);
    public OnChange onChange;

    #endregion

    #region Methods
    /// <summary>
    /// Includes inactive children, so buttons under a hidden drop-down panel are found.
    /// </summary>
    void Start()
    {
        // Get all option buttons.
        optionButtons = GetComponentsInChildren<comboOptionButton>(true);
    }

    private void Update()
    {
        // If option buttons exist.
        if (optionButtons.Length != 0)
        {
            // If the selection is outside the options, reset to 0.
            if(selection < 0 || selection > optionButtons.Length                 - 1)
            {
                // This also replaces the -1 set by updateComboBox on the next frame.
                selection = 0;
            }

            // Set the selected text to match the option button text.
            selectedText.text = optionButtons[selection].textObject.text;
        }
    }

    public void updateComboBox(List<string> items)
    {
        // Store a reference to the current selection.
        int previousSelection = selection;

        // Destroy previous options.
        if (optionButtons != null && optionButtons.Length != 0)
        {
            // Destroy is deferred to the end of the frame, so old buttons stay in the hierarchy
            // until then.
            for (int i = 0; i < optionButtons.Length; i++)
            {
                Destroy(optionButtons[i].gameObject);
            }
        }

        // If the length of supplied items to offer is at least one.
        if(items != null && items.Count > 0)
        {
            // Reinitialise the option button array and
            // instantiate the appropriate amount of options according to items'
            // item count.
            optionButtons = new comboOptionButton[items.Count];
            // Buttons are parented in list order, so an item's index becomes its button's sibling
            // index and id.
            for (int j = 0; j < items.Count; j++)
            {
                GameObject cur = Instantiate(optionButton);
                cur.GetComponentInChildren<Text>().text = items[j];
                // The keep-world-position overload is used, so the new button keeps its world
                // placement.
                cur.transform.SetParent(dropDownPanel);

                optionButtons[j] = cur.GetComponent<comboOptionButton>();
            }
        }
        else
        {
            // No items leave no options, so the destroyed buttons are not read again.
            optionButtons = new comboOptionButton[0];
        }

        // If the previous selection index is within bounds of the new option buttons.
        if(previousSelection <= optionButtons.Length - 1)
        {
            // Set selection index to the previous selection.
            selection = previousSelection;
        } else
        {
            // Selection something is wrong, so reset the selection to -1.
            selection = -1;
        }
    }

    #endregion
}
