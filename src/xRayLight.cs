/*
 * Clicking this object's collider switches xRayLightObject on or off and records the new state.
 */
using UnityEngine;

public class xRayLight : MonoBehaviour
{

    public GameObject xRayLightObject;

    public GameObject[] lightsToTurnOff;

    /// <summary>
    /// Static, so every instance reads and flips the same flag, which starts false.
    /// </summary>
    public static bool lightStatus;

    private void OnMouseUpAsButton()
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

    private void lightOn()
    {
        xRayLightObject.SetActive(true);
        lightStatus = true;
    }

    private void lightOff()
    {
        xRayLightObject.SetActive(false);
        lightStatus = false;
    }
}
