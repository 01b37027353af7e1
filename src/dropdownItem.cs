/*
 * Colours a toggle's label against the toggle's highlight colour: Start and mouseEnter turn it
 * white when that colour is dark, mouseExit turns it black, and Start also turns it black when the
 * toggle is off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class dropdownItem : MonoBehaviour
{
    private Toggle toggle;
    public Text label;

    // Start is called before the first frame update
    void Start()
    {
        toggle = this.GetComponent<Toggle>();
        if (toggle.isOn)
        {
            on();
        }
        else
        {
            off();
        }
    }

    public void mouseEnter()
    {
        if (label != null)
        {
            // Dark means the darkest channel is below 0.5; for example, a highlight of (0.2, 0.6,
            // 0.9) has a minimum of 0.2, so the label turns white.
            if (Mathf.Min(toggle.colors.highlightedColor.r, toggle.colors.highlightedColor.g, toggle.colors.highlightedColor.b) < 0.5f)
            {
                label.color = Color.white;
            }
        }
    }
    public void mouseExit()
    {
        if (label != null)
        {
            label.color = Color.black;
        }
    }
    private void on()
    {
        if (label != null)
        {
            if (Mathf.Min(toggle.colors.highlightedColor.r, toggle.colors.highlightedColor.g, toggle.colors.highlightedColor.b) < 0.5f)
            {
                label.color = Color.white;
            }
        }
    }
    private void off()
    {
        if (label != null && toggle.isOn == false)
        {
            label.color = Color.black;
        }
    }
}
