/*
 * Clicking the object toggles its lasers. Turning on activates the lasers and deactivates
 * lightsToTurnOff; turning off does the reverse. lightStatus is static, so every ctLasers instance
 * shares one state, and a click on one decides whether the next click on any instance turns its
 * objects on or off.
 */
using UnityEngine;

public class ctLasers : MonoBehaviour {

    public GameObject[] lasers;
    public GameObject[] lightsToTurnOff;
    public static bool lightStatus;

    void OnMouseUpAsButton()
    {
        if (lightStatus)
        {
            lightOff();
        }
        else
        {
            lightOn();
        }
    }
    
    void lightOn()
    {
        foreach (GameObject laser in lasers)
        {
            laser.SetActive(true);
        }
        foreach(GameObject lights in lightsToTurnOff)
        {
            lights.SetActive(false);
        }

        lightStatus = true;
    }
    void lightOff()
    {
        foreach (GameObject laser in lasers)
        {
            laser.SetActive(false);
        }
        foreach (GameObject lights in lightsToTurnOff)
        {
            lights.SetActive(true);
        }
        lightStatus = false;
    }


}
