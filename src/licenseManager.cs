using UnityEngine;

public enum licenseTypes { none, tutorial }

/// <summary>
/// The product's licence check; lives across scene loads. No licence can be had on this machine,
/// so it finds none and every right stays off.
/// </summary>
public class licenseManager : MonoBehaviour
{
    [System.Serializable]
    public class licenseData
    {
        public string ProductVersion = "";
        public string LicenseID = "";
    }

    public static bool Student;
    public static bool Admin;
    public static bool XR;
    public static bool CT;
    public static bool CA;

    public licenseData license = new licenseData();
    public licenseTypes licenseType = licenseTypes.none;

    static licenseManager instance;

    public static licenseManager Instance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(licenseManager)) as licenseManager;
            if (!instance)
                Debug.LogError("There needs to be one active licenseManager script on a GameObject in your scene.");
        }
        return instance;
    }

    void Awake()
    {
        if (Instance() != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        // No licence found: refused.
        Student = Admin = XR = CT = CA = false;
    }
}
