/*
 * Each frame, sets this object's Text to the translation of goldText while
 * standardsManager.goldBool is set, and to the translation of normalText otherwise.
 */
using Quavoro.Language;
using UnityEngine;
using UnityEngine.UI;

public class goldButton : MonoBehaviour
{
    Text bText;
    public string normalText;
    public string goldText;

    void Start()
    {
        bText = GetComponent<Text>();
    }

    void Update()
    {
        if(standardsManager.goldBool)
        {
            bText.text = LanguageManager.Instance.GetTranslation(goldText);
        }else
        {
            bText.text = LanguageManager.Instance.GetTranslation(normalText);
        }
    }
}
