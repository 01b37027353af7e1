/*
 * Sets the label to "Show" when part is active and "Hide" when it is inactive. It does not change
 * part's active state, and the label is skipped when text is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class showHidePart : MonoBehaviour
{

    public GameObject part;
    public Text text;
    public void toggle()
    {
        if (part.activeSelf)
        {
            if (text != null)
            {
                text.text = "Show";
            }
        } else
        {
            if (text != null)
            {
                text.text = "Hide";
            }
        }
    }
}
