/*
 * Recolours this object's mesh material red, green or blue at random each time a mouse click on it
 * is released, logging the click.
 */
using UnityEngine;

public class clickTest : MonoBehaviour
{
    #region Variables

    private Color[] colours = new Color[3];

    #endregion

    #region Methods

    private void Awake()
    {
        // Create some colours.
        colours[0] = Color.red;
        colours[1] = Color.green;
        colours[2] = Color.blue;
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum, so the index is 0, 1 or 2, matching the three
    /// colours Awake fills.
    /// </summary>
    public void OnMouseUp()
    {
        // Randomly change the material's colour.
        GetComponent<MeshRenderer>().material.color = colours[Mathf.RoundToInt(Random.Range(0, 3))];

        Debug.Log("click");
    }

    #endregion
}
