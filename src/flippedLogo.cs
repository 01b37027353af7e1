/*
 * Turns a logo image against the x-ray display's rotation and mirrors it near quarter turns. It
 * hides the logo when both flip flags of the display equal 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Quavoro;
public class flippedLogo : MonoBehaviour
{
    Image flipLogo;
    public xRayGUIdisplay xrayDisplay;
    RectTransform rt;
    void Start()
    {
        flipLogo = GetComponent<Image>();
        rt = GetComponent<RectTransform>();
    }
    void Update()
    {
        // Nothing changes until the display has an image, so the logo keeps its last state.
        if (xrayDisplay.image != null)
        {
            if (xrayDisplay.hFlip == 1 && xrayDisplay.vFlip == 1)
            {
                flipLogo.enabled = false;
            }
            else
            {
                flipLogo.enabled = true;
                float rot = xrayDisplay.transform.localRotation.eulerAngles.z;
                // Negating the display's z angle turns the logo the opposite way to the display.
                rot = -rot;
                transform.localRotation = Quaternion.Euler(new Vector3(0,0,rot));
                // Unity returns this angle in 0–360, so a display at 90 degrees gives -90, which
                // reads back as 270.
                float logoRot = transform.localRotation.eulerAngles.z;
                // Near 0 and 180 the x scale is 1, and near 90 and 270 it is -1 (mirrored). Angles
                // outside these 20-degree windows keep the previous scale.
                if(logoRot > -10 & logoRot < 10)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if(logoRot > 80 && logoRot < 100)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else if (logoRot > 170 && logoRot < 190)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if (logoRot > 260 && logoRot < 280)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }



    }
}
