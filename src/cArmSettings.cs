/*
 * Holds the C-arm's live state, extending xRaySettings with a zoom index, shutter, iris, image
 * flip, rotation and brightness values, and three section flags. The controls write it, the
 * displays read it, and cArmStandard copies it for saving.
 */
using UnityEngine;

public class cArmSettings : xRaySettings
{

    public float surgeonPosition;

    public int zoom;

    //shutter
    public float shutterPos;
    public float shutterRot;

    //iris
    public float iris;

    //image flip
    public bool imageFlipH;
    public bool imageFlipV;

    //image rotation
    public float imageRot;

    //image brightness
    public float imageBrightness;

    //inputs

    public bool headSection = true;
    public bool legSection = true;
    public bool footSection = true;
    

    #region Singleton

    /// <summary>
    /// Instance caches this after the first FindObjectOfType; it stays null, with an error logged,
    /// if none exists.
    /// </summary>
    private static cArmSettings settings;

    public static cArmSettings Instance()
    {
        if (!settings)
        {
            settings = FindObjectOfType(typeof(cArmSettings)) as cArmSettings;
            if (!settings)
                Debug.LogError("There needs to be one active cArmSettings script on a GameObject in your scene.");
        }

        return settings;
    }

    #endregion
}
