/*
 * Shows the x-ray head's z rotation as a signed whole number of degrees, shifted by 90 in mode 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class lcdText : MonoBehaviour
{
    public Transform xRayHead;
    public xRaySettings xRay;
    bool standOrTable;
    Text textObject;
    // Use this for initialization
    void Start()
    {
        textObject = GetComponent<Text>();
        textObject.text = "0";
    }

    // Update is called once per frame
    void Update()
    {
        int val = (int)Mathf.Round(xRayHead.localRotation.eulerAngles.z);
        // Maps Unity's 0–360 angle to -179..180, so 350 shows as -10.
        if(val > 180)
        {
            val -= 360;
        }
        if (xRay.mode == 0)
        {
            // In mode 0 the reading is shifted by 90, so a raw 0 displays as 90.
            val += 90;
        }

        textObject.text = val.ToString();
    }
}
