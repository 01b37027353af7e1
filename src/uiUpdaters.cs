using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class uiUpdaters
{
    //to stop an event firing while a non programatic value change is happening (so the in reality unchanged value still calls an update function)
    //for a number of frames the system waits before doing the events related to a value change, so I wait for that 
    public static void updateInput(InputField input, string newString)
    {
        //only update if not already that value
        if (input.text != newString)
        {
            // A field the user is currently editing is never overwritten.
            if (EventSystem.current.currentSelectedGameObject != input.gameObject)
            {
                // A null or empty string both clear the field.
                if (newString != null && newString.Length > 0)
                {
                    input.text = newString;
                    // The shown Text is written as well as the field's value.
                    input.textComponent.text = newString;
                }
                else
                {
                    input.text = "";
                    input.textComponent.text = "";
                }
            }
        }
    }
    public static void updateSlider(Slider slider, float value)
    {
        //only update if not already that value
        if (slider.value != value)
        {
            // Exact float comparison: any difference, however small, writes the value.
            slider.value = value;
        }
    }
    public static void updateToggle(Toggle toggle, bool state)
    {
        //only update if not already that value
        if (toggle.isOn != state)
        {
            // Writing isOn fires onValueChanged, so only a real change reaches listeners.
            toggle.isOn = state;
        }
    }
    public static void updateCombo(comboBox combo, int value)
    {
        //only update if not already that value
        if (combo.selection != value)
        {
            //if the current value has been deleted, ignore that update
            if (value < combo.optionButtons.Length)
            {
                // Values at or past the option count are dropped: value 5 with 5 options leaves
                // the selection unchanged.
                combo.selection = value;
            }
        }
    }
}
