/*
 * Rebuilds a Text label every frame from the gold panel's selected names, joined with " - ". Each
 * name is stripped of dots, digits and hyphens, trimmed and translated before being added.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Quavoro.Language;

public class patientInfo : MonoBehaviour
{

    public fillGoldPanel gold;

    Text theText;

    // Use this for initialization
    void Start()
    {
        theText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        theText.text = "";
        for (int i = 0; i < gold.selectedNames.Length; i++)
        {
            if (gold.selectedNames[i].Length > 0)
            {
                if (i > 0) { theText.text += " - "; }
                // E.g. "2. Chest-1" loses ". ", then digits and hyphens, leaving "Chest" as the
                // translation key.
                string text = gold.selectedNames[i].Replace(". ", string.Empty);
                text = Regex.Replace(text.Replace(".", string.Empty), @"[\d-]", string.Empty);
                text = text.Trim();
                text = LanguageManager.Instance.GetTranslation(text);
                theText.text += text;
            }
        }
    }
}
