/*
 * Finds the folder that standards are read from and switches the whole scene between the user's
 * setup and the technical standard. Start picks the folder from the license type and a configured
 * data folder, falling back to a path under the application's data folder. displayGold calls
 * goldOn on every active showGold whose ignore flag is clear and sets the static goldBool. Once
 * the shared move timer has run out, a left mouse press calls displayUser, which calls goldOff on
 * the same set. goldJustOff, set by displayUser and cleared on mouse release, stops displayGold
 * from reopening the standard on that same click.
 */
using UnityEngine;
using Quavoro.Score;
using System;
using System.IO;
using ImageManager;

public class standardsManager : MonoBehaviour
{
    public string standardsDir = "";

    public string customDir;
    public string defaultDir = "/../Standards/xrays";
    public string customDirExtra = "/xrays";

    /// <summary>
    /// True while the standard is displayed; static so that goldButton and others can read it
    /// without a reference.
    /// </summary>
    [HideInInspector]
    public static bool goldBool;
    public bool requirePatient = true;

    /// <summary>
    /// While true, displayGold is ignored as long as goldJustOff is set.
    /// </summary>
    private bool useDelay = true;

    public technicalStandard techStandard;
    /// <summary>
    /// Static copy used by saveStandard and loadStandard; Start fills it from techStandard when
    /// that field is assigned.
    /// </summary>
    public static technicalStandard standard;
    public topPatient patient;
    public static String standardFile;
    public bool goldJustOff;

    static standardsManager StandardsManager;

    // Start is called before the first frame update
    void Start()
    {
        if (techStandard != null)
            standard = techStandard;

        // Strips slashes, so "/xrays" becomes "xrays", because Path.Combine treats a segment that
        // starts with a separator as a rooted path.
        string tempExtraDir = customDirExtra;
        tempExtraDir = tempExtraDir.Replace("/", "");
        tempExtraDir = tempExtraDir.Replace("\\", "");

        quavoroCfgFile.Instance().readFile();
        customDir = quavoroCfgFile.Instance().dataDir;
        if (licenseManager.Student)
        {
            standardsDir = Path.Combine(directoryInfo.myDocuments(), "QuavoroVR");
            if (Directory.Exists(standardsDir))
            {
                standardsDir = Path.Combine(standardsDir, "Standards");
                standardsDir = Path.Combine(standardsDir, tempExtraDir);
            } else
            {
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                    standardsDir = Application.dataPath + "/Data" + defaultDir;
                else
                    standardsDir = Application.dataPath + defaultDir;
            }
        } else { 
            // Only a configured folder longer than three characters is used, e.g. "D:/data" gives
            // "D:/data/xrays"; a value such as "C:/" falls back to the default folder.
            if (customDir.Length > 3)
                standardsDir = customDir + customDirExtra;
            else
            {
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                    this.standardsDir = Application.dataPath + "/Data" + defaultDir;
                else
                    this.standardsDir = Application.dataPath + defaultDir;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A mouse press restores the user's setup only after the shared timer has reached
        // moveTime, so the click cannot cut the move short.
        if (Input.GetMouseButtonDown(0) && goldBool && showGold.elapsedTime >= showGold.moveTime)
        {
            displayUser();
        }

        if(goldJustOff && Input.GetMouseButtonUp(0))
        {
            goldJustOff = false;
        }
    }

    public void displayGold()
    {
        bool check = true;

        if (useDelay) { 
            if(goldJustOff)
            {
                return;
            }
        }

        // Mode 2 skips the patient check; in other modes the standard is shown only when a patient
        // is in the room.
        if (requirePatient && modes.mode != 2)
        {
            check = patientControl.patientInRoom;
        }

        if (check && !goldBool)
        {
            // FindObjectsOfType returns only active objects, so disabled showGold components are
            // not switched.
            showGold[] worldEffectors = FindObjectsOfType(typeof(showGold)) as showGold[];
            foreach (showGold WE in worldEffectors)
            {
                if (!WE.ignore) { 
                    WE.goldOn();
                }
            }
                
            goldBool = true;
        }
    }

    public void displayUser()
    {
        showGold[] worldEffectors = FindObjectsOfType(typeof(showGold)) as showGold[];
        foreach (showGold WE in worldEffectors)
        {
            if (!WE.ignore)
            {
                WE.goldOff();
            }
        }
        goldBool = false;

        goldJustOff = true;
    }

    public void saveStandard()
    {
        standard.save();
    }

    public void loadStandard()
    {
        standard.load();
    }

    /// <summary>
    /// Finds the scene's standardsManager on first use and caches it; logs an error and returns
    /// null if none is active.
    /// </summary>
    public static standardsManager Instance()
    {
        if (!StandardsManager)
        {
            StandardsManager = FindObjectOfType(typeof(standardsManager)) as standardsManager;
            if (!StandardsManager)
            {
                Debug.LogError("There needs to be one active standardsManager script on a GameObject in your scene.");
            }
        }
        return StandardsManager;
    }
}
