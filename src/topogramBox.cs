/*
 * Holds what a topogram box's children read: scan index, number label and highlight colour. Its
 * image starts white.
 */
using UnityEngine;
using UnityEngine.UI;

public class topogramBox: MonoBehaviour
{
    public GameObject[] corners;
    public Text numberText;
    public Color selectedColour;
    public int scanId;

    void Start()
    {
        this.GetComponent<Image>().color = Color.white;
    }
}
