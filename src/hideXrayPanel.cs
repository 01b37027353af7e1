/*
 * Lets a button show or hide an output panel, and every frame sets that button's label to the
 * translated "Hide Output" or "Show Output" to match the panel's state.
 */
using UnityEngine;
using UnityEngine.UI;
using Quavoro.Language;

public class hideXrayPanel : MonoBehaviour
{

    public GameObject thingToHide;
    public Text buttonText;

    // Update is called once per frame
    void Update()
    {
        // activeSelf is the panel's own flag, so the label follows it even when a parent object is
        // inactive.
        if (thingToHide.activeSelf)
        {
            buttonText.text = LanguageManager.Instance.GetTranslation("Hide Output");
        } else
        {
            buttonText.text = LanguageManager.Instance.GetTranslation("Show Output");
        }
    }

    public void Toggle()
    {
        if (thingToHide.activeSelf)
        {
            thingToHide.SetActive(false);
        }
        else
        {
            thingToHide.SetActive(true);
        }
    }
}
