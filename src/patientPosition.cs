using System.Collections.Generic;
using Quavoro.Language;
using UnityEngine;

//patientPosition.cs contains values used to store, reset, save a position of a patient
public class patientPosition : MonoBehaviour
{
    /// <summary>
    /// ID links database entries to UI items.
    /// </summary>
    public int ID; // ID for connecting DB entries to UI items

    public string name;

    public Vector3 position;
    /// <summary>
    /// Yaw in degrees, copied into topPatient.patientRotation on load.
    /// </summary>
    public float zRot;
    public Vector3 rotation; //if the patient is in a special position such as lying on the patient's back

    public Transform parent;

    //function to display names on UI scroll buttons in multiple languages
    void Awake()
    {
        // Translates the name once on load; the translated name is what the scroll list shows.
        if (LanguageManager.Instance)
        {
            name = LanguageManager.Instance.GetTranslation(name);
        }
    }

    public List<motionSaveClass> bodyParts; //references the values of the required body parts

    public int machineMode; //which mode will the machine be in when switching to this position (also handles receivers/blocks?)

    //for machines with stools
    public bool stool;

    //for machines with a free receiver
    public bool freeReceiver;
    public Vector3 freeReceiverPosition;

    //booleans for patient mover
    public bool horizontal;
    public bool lockRotation;

    public bool headRest;

    public bool feetFirst;  //orientation for where patient enters machine
    public bool leftArmUp;
    public bool rightArmUp;

}
