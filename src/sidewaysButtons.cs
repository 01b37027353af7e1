/*
 * Every frame, while the lock button is active, makes the whenEnabled buttons interactable and the
 * whenDisabled buttons not; when it is inactive it does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class sidewaysButtons : MonoBehaviour
{

    public lockButton button;

    public Button[] whenEnabled;
    public Button[] whenDisabled;

    // Update is called once per frame
    void Update()
    {
        // Because this runs every frame, it overrides any interactable value set on these buttons
        // elsewhere.
        if (button.active)
        {
            foreach (Button b in whenEnabled)
            {
                b.interactable = true;
            }
            foreach (Button b in whenDisabled)
            {
                b.interactable = false;
            }
        } else
        {
            foreach (Button b in whenEnabled)
            {
                b.interactable = false;
            }
            foreach (Button b in whenDisabled)
            {
                b.interactable = true;
            }
        }
    }
}
