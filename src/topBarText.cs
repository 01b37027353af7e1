/*
 * Each frame, if every scroller has a non-empty selected name, shows those names joined with ", ",
 * each cleaned and translated; otherwise shows an empty string.
 */
using Quavoro.Language;
using UnityEngine;
using UnityEngine.UI;

public class topBarText : MonoBehaviour
{
    public fillGoldPanel gold;
    Text theText;

    // Start is called before the first frame update
    void Start()
    {
        theText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gold.selectedNames.Length == gold.scrollers.Length && System.Array.TrueForAll(gold.selectedNames, n => n.Length > 0))
        {
            theText.text = "";

            for(int i = 0; i < gold.selectedNames.Length; i++)
            {
                if (i > 0)
                    theText.text += ", ";

                // Removes ". ", then the remaining dots, digits and hyphens, then trims the
                // result; for example, "1. Chest-PA" becomes "ChestPA".
                string text = gold.selectedNames[i].Replace(". ", string.Empty);

                text = System.Text.RegularExpressions.Regex.Replace(text.Replace(".", string.Empty), "[\\d-]", string.Empty);

                text = text.Trim();
                text = LanguageManager.Instance.GetTranslation( text );

                theText.text += text;
            }
        }else
        {
            theText.text = "";
        }
    }
}
