using System.Collections.Generic;
using UnityEngine;


//Saves the current pose of the patient as a named initial position, which can be loaded again later
public class initialPositions : MonoBehaviour {

    public List<patientPosition> patientPositions; //list of the presets in the current standard
    public string newPosName; //variable string given when saving a position

    public GameObject initialPositionsObject;

    patient currentPatient; //the model who is being rotated
    patientPosition PatientPosition; //where the information of a current Patient pose is kept before it is saved.
    topPatient patientParent; //used to move the whole pelvis if the player wants to

    void Start()
    {
        PatientPosition = GetComponent<patientPosition>();
        // currentPatient is cached here but read again on each save, in case the patient was
        // swapped.
        currentPatient = GetComponent<patientControl>().currentPatient;

        patientParent = GetComponent<patientControl>().patientParent;
    }

    void Update()
    {

        // Only in the editor, the pelvis offset and rotation are mirrored every frame into the
        // working position component.
        if (Application.isEditor)
        {
            PatientPosition.position = patientParent.patientOffset;
            PatientPosition.zRot = patientParent.patientRotation;
            for (int i = 0; i < currentPatient.limbs.Length; i++)
            {
            }
        }
    }

    //This is called by the player and saves the current pose of the patient's body to the positions object, used when saving the scene as well
    public void saveInitialPosition(string title)
    {
        currentPatient = GetComponent<patientControl>().currentPatient;

        // A new component is added to the shared object for each save.
        patientPosition pos = initialPositionsObject.AddComponent<patientPosition>();

        // patientPosition's own name field, so each saved position keeps its title.
        pos.name = title;
        // The pose as patientControl.loadPositionInstant reads it, limbs in order.
        pos.position = patientParent.patientOffset;
        pos.rotation = patientParent.rotation;
        pos.zRot = patientParent.patientRotation;
        pos.parent = patientParent.parent;
        pos.horizontal = patientParent.horizontal;
        pos.bodyParts = new List<motionSaveClass>();
        foreach (GameObject limb in currentPatient.limbs)
        {
            bodyPart BP = limb.GetComponent<bodyPart>();
            pos.bodyParts.Add(new motionSaveClass { identifier = BP.name, eulerRotation = BP.eulerRotation, zRotation = BP.zRotation });
        }
        GetComponent<patientControl>().initialPositions = initialPositionsObject.GetComponents<patientPosition>();
        Debug.Log("Saved initial Position");
        patientPositions.Add(pos);
    }

    //deletes the position on the list and where it is saved within the object
    public void deleteInitialPosition(int index)
    {
        // The index must be within the list, or it throws.
        DestroyImmediate(patientPositions[index]);
        patientPositions.RemoveAt(index);
        GetComponent<patientControl>().initialPositions = initialPositionsObject.GetComponents<patientPosition>();
    }

}
