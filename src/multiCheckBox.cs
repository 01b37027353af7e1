/*
 * Makes a group of Toggles act like radio buttons: when this toggle turns on, the others turn off,
 * and with oneMustBeOn the first toggle is switched back on if none remain on.
 */
using UnityEngine;
using UnityEngine.UI;

public class multiCheckBox : MonoBehaviour
{
    public Toggle[] linkedToggles;
    public bool oneMustBeOn = true;

    private Toggle thisToggle;

    private void Start()
    {
        thisToggle = GetComponent<Toggle>();
    }

    public void valueChange()
    {
        if (thisToggle.isOn)
        {
            for (int i = 0; i < linkedToggles.Length; i++)
            {
                // linkedToggles may include this toggle itself, so it is skipped.
                if (linkedToggles[i] != thisToggle)
                {
                    linkedToggles[i].isOn = false;
                }
            }
        }

        if (oneMustBeOn)
        {
            bool hasOne = false;

            for (int i = 0; i < linkedToggles.Length; i++)
            {
                if (linkedToggles[i].isOn) { hasOne = true; }
            }

            if (!hasOne) { linkedToggles[0].isOn = true; }
        }
    }
}
