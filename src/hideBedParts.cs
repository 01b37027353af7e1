/*
 * Every frame, shows or hides the head, leg and foot bed parts to match the section flags in
 * cArmSettings.
 */
using UnityEngine;

public class hideBedParts : MonoBehaviour
{

    public GameObject head;
    public GameObject legs;
    public GameObject feet;

    // Update is called once per frame
    void Update()
    {
        head.SetActive(cArmSettings.Instance().headSection);
        legs.SetActive(cArmSettings.Instance().legSection);
        feet.SetActive(cArmSettings.Instance().footSection);

    }
}
