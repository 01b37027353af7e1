/*
 * Each frame writes the C-arm's kVp and mAs, rounded to whole numbers, into UI texts, along with
 * the zoom and mode labels picked by index from the string arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class bodyText : MonoBehaviour
{
    public cArmSettings xRay;
    public Text kvpText;
    public Text masText;
    public Text zoomText;
    public Text modeText;

    public string[] zoomTexts;

    public string[] modeTexts;

    void Update()
    {
        kvpText.text = Mathf.Round(xRay.kvp).ToString();
        masText.text = Mathf.Round(xRay.mas).ToString();
        // Zoom cycles through 0 to 2, so zoomTexts needs three entries.
        zoomText.text = zoomTexts[xRay.zoom];
        modeText.text = modeTexts[xRay.mode];
    }
}
