/*
 * Colours its renderer onColour while the x-ray mode equals modeToCheck, and restores the start
 * colour otherwise.
 */
using UnityEngine;

public class modeLed : MonoBehaviour
{
    public int modeToCheck;
    public Color onColour;
    public xRaySettings xRay;

    Color startColour;

    // Use this for initialization
    void Start ()
    {
        // Reading material here gives this renderer its own material instance, and its colour is
        // kept for restoring.
        startColour = GetComponent<Renderer>().material.color;
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(xRay.mode == modeToCheck)
        {
            GetComponent<Renderer>().material.color = onColour;
        }
        else
        {
            GetComponent<Renderer>().material.color = startColour;
        }
	}
}
