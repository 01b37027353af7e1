/*
 * Lights this renderer in onColour while its chosen X-ray state holds, and restores the colour
 * read in Start otherwise. With prepOrXray set, the state is the X-ray script's prepStage being 2;
 * without it, the state is cArmGoing being true.
 */
using UnityEngine;

public class cArmLed : MonoBehaviour
{
    public bool prepOrXray;//false for xray
    public Color onColour;
    public takeCArmXray xRay;
    Color startColour;
    Color colour;

    void Start()
    {
        startColour = GetComponent<Renderer>().material.color;
    }

    void Update()
    {
        if (prepOrXray)
        {
            if(xRay.xRayScript.prepStage == 2)
            {
                GetComponent<Renderer>().material.color = onColour;
            }
            else
            {
                GetComponent<Renderer>().material.color = startColour;
            }
        }
        else
        {
            if(xRay.cArmGoing)
            {
                GetComponent<Renderer>().material.color = onColour;
            }
            else
            {
                GetComponent<Renderer>().material.color = startColour;
            }
        }
    }
}
