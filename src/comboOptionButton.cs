using UnityEngine;
using UnityEngine.UI;

public class comboOptionButton : MonoBehaviour
{
    #region Variables

    public Text textObject;
    public int id;

    private Color startColour;
    private Button button;

    private comboBox boxParent;

    #endregion

    #region Methods

    // Use this for initialization
    void Start()
    {
        // Needs a Button on this object.
        button = GetComponent<Button>();

        // Set id to its position in the hierarchy.
        updateID();

        // Get parent with comboBox component.
        boxParent = GetComponentInParent<comboBox>();

        // Store the starting colour of the button so it can be reset later.
        startColour = button.colors.normalColor;
    }

    // Update is called once per frame
    void Update()
    {
        ColorBlock cb = button.colors;

        // Compares the sibling-index id with the combo box selection each frame.
        if (id == boxParent.selection)
        {
            // Set highlight colour.
            cb.normalColor = boxParent.selectionColour;

            // Check the red green and blue's average. If the colour could be considered 'dark'.
            if ((boxParent.selectionColour.r + boxParent.selectionColour.g + boxParent.selectionColour.b) / 3 <= 0.5f)
            {
                // Set text to white so it's visible.
                textObject.color = Color.white;
            }
        }
        else
        {
            // Reset colour.
            cb.normalColor = startColour;

            // Set text to black.
            textObject.color = Color.black;
        }

        // ColorBlock is a struct, so the edited copy only takes effect once assigned back.
        button.colors = cb;
    }

    /// <summary>
    /// Update the id of the comboOptionButton.
    /// </summary>
    public void updateID()
    {
        // Set id to its siblng position in the hierarchy.
        // Siblings -> Same parent.
        id = transform.GetSiblingIndex();
    }

    /// <summary>
    /// Invoked when object is clicked.
    /// </summary>
    public void click()
    {
        // Sets the selection before notifying, so handlers read the new value.
        boxParent.selection = id;
        // Invoke is called directly, so onChange needs a handler before any option is clicked.
        boxParent.onChange.Invoke(id);
    }

    #endregion
}
