/*
 * Each frame, makes any Button, Toggle, Dropdown or InputField on the same object interactable
 * only while the settings manager has a scan selected. The components are looked up once in Start,
 * so ones added later are not affected.
 */
using UnityEngine;
using UnityEngine.UI;

public class topogramButton : MonoBehaviour
{    

    private ctSettingsManager manager;
    Button button;
    Toggle toggle;
    Dropdown dropDown;
    InputField input;
    // Start is called before the first frame update
    void Start()
    {
        manager = ctSettingsManager.Instance();
        // A field stays null when its component is absent, and Update skips null fields.
        if (GetComponent<Button>() != null)
        {
            button = GetComponent<Button>();
        }
        if (GetComponent<Toggle>() != null)
        {
            toggle = GetComponent<Toggle>();
        }
        if (GetComponent<Dropdown>() != null)
        {
            dropDown = GetComponent<Dropdown>();
        }
        if (GetComponent<InputField>() != null)
        {
            input = GetComponent<InputField>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // -1 means no selection; any other value, even one past the last scan, enables the
        // controls.
        if(manager.selectedScan > -1)
        {
            if (button != null)
            {
                button.interactable = true;
            }
            if (toggle != null)
            {
                toggle.interactable = true;
            }
            if (dropDown != null)
            {
                dropDown.interactable = true;
            }
            if (input != null)
            {
                input.interactable = true;
            }
        }
        else
        {
            if (button != null)
            {
                button.interactable = false;
            }
            if (toggle != null)
            {
                toggle.interactable = false;
            }
            if (dropDown != null)
            {
                dropDown.interactable = false;
            }
            if (input != null)
            {
                input.interactable = false;
            }
        }
    }
}
