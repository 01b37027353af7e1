/*
 * Each frame, writes the X-ray settings' kVp and mAs, rounded to whole numbers, into two UI text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class controllerText : MonoBehaviour
{
    public xRaySettings xRay;
    public Text kvpText;
    public Text masText;

    // Update is called once per frame
    void Update()
    {
        kvpText.text = Mathf.Round(xRay.kvp).ToString();
        masText.text = Mathf.Round(xRay.mas).ToString();
    }
}
