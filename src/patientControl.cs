using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handles click selection of body parts and copies the patient's pose to and from patientPosition
/// components.
/// </summary>
public class patientControl : MonoBehaviour
{
    public GameObject[] bodyParts;
    [HideInInspector] public bool patientControlOn;
    public bodyPart currentBodyPart;
    public patient currentPatient;
    public topPatient patientParent;
    public GameObject initialPositionsList; //reference to a GameObject with multiple patientPosition.cs components on it

    public scrollList initialScroller; //reference to scrollList.cs in the UI Canvas, not the top level patientGui
    public machineGeneral machine; //for checking clicking() on the gantry or table
    public GameObject stool;

    public GameObject freeReceiver;

    public GameObject headRest;

    /// <summary>
    /// -1 means nothing selected; any value above -1 turns on patient control and the body part
    /// panel.
    /// </summary>
    public int selectedBodyPart = -1;
    [HideInInspector] public patientPosition[] initialPositions;

    patientPosition PatientPosition; //the current position about to undergo changes as the user alters rotation values

    [HideInInspector] public patientPosition initialPos; //set when the patient is loaded fresh at the beginning of a course

    public static bool patientInRoom;

    static patientControl PatientControl;

    void Awake() { patientInRoom = false; }

    void Start()
    {
        selectedBodyPart = -1;
        PatientPosition = GetComponent<patientPosition>();

        initialPositions = initialPositionsList.GetComponents<patientPosition>();
    }

    void Update()
    {
        if (selectedBodyPart > -1)
        {
            patientControlOn = true;
        }
        else
        {
            patientControlOn = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Clicks on UI, while placing an object or at the end of a camera drag must not change
            // the selection.
            if (!EventSystem.current.IsPointerOverGameObject() && !placeObject.placing && !cameraManager.Instance().longerDrag)
            {
                RaycastHit hit;
                hit = new RaycastHit();

                if (machine.clickingController == false)
                { //check if clicking on the gantry or table
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                    {
                        // A hit on any untagged collider clears the selection; a click that hits
                        // nothing keeps it.
                        if (hit.collider.tag == "bodyPart")
                        {
                            currentBodyPart = hit.transform.gameObject.GetComponent<bodyPart>();
                            // Some colliders stand in for another part, so selection is redirected
                            // to that part.
                            if(currentBodyPart.overrideSelection != null)
                            {
                                currentBodyPart = currentBodyPart.overrideSelection;
                            }
                            selectedBodyPart = 0;
                        }
                        else
                        {
                            selectedBodyPart = -1;
                            currentBodyPart = null;
                        }
                    }
                }
                else //if  a gantry or table, then it is not a patient body part
                {
                    selectedBodyPart = -1;
                    currentBodyPart = null;
                }
            }
        }

        // Only editor builds keep PatientPosition current every frame; elsewhere updatePosition
        // must be called.
        if (Application.isEditor)
        {
            updatePosition();
        }
    }

    public void selectBodyPart(bodyPart part)
    {
        selectedBodyPart = 0;
        currentBodyPart = part;
    }

    //called continuously while the patient is moving
    public void updatePosition()
    {
        PatientPosition.position = patientParent.patientOffset;
        PatientPosition.zRot = patientParent.patientRotation;
        PatientPosition.parent = patientParent.parent;

        //if bodyParts is not set or does not equal the number of limbs on the body, set the bodyParts
        if (PatientPosition.bodyParts == null || PatientPosition.bodyParts.Count != currentPatient.limbs.Length)
        {
            PatientPosition.bodyParts = new List<motionSaveClass>();
            for (int i = 0; i < currentPatient.limbs.Length; i++)
            {
                PatientPosition.bodyParts.Add(new motionSaveClass());
            }
        }

        //update each body part rotation
        for (int i = 0; i < PatientPosition.bodyParts.Count; i++)
        {
            bodyPart BP = currentPatient.limbs[i].GetComponent<bodyPart>();
            PatientPosition.bodyParts[i].eulerRotation = BP.eulerRotation;
            PatientPosition.bodyParts[i].zRotation = BP.zRotation;
            PatientPosition.bodyParts[i].identifier = BP.name;
        }
    }

    /// <summary>
    /// Loads initial positions based on values inputed by user in UI menus
    /// </summary>
    public void loadInitialFromGUI()
    {
        // selectedRow indexes initialPositions directly, so the scroll list must follow the
        // component order, as populateInitialScroll builds it.
        loadPositionInstant(initialPositions[initialScroller.selectedRow]);
    }
    public void loadInitialPosition(int index)
    {
        loadPositionInstant(initialPositions[index]);
    }
    //called at the beginning of a course (or when the users click on a position straight from data)
    public void loadPositionInstant(patientPosition pos)
    {

        // A null position falls back to the patient's reset position and also snaps the top object
        // there.
        if (pos == null)
        {
            pos = currentPatient.resetPos;
            patientParent.transform.position = pos.position;
        }

        initialPos = pos;
        patientParent.patientOffset = pos.position;
        // startPos is also the base for movePatient's movement limits.
        patientParent.startPos = pos.position;
        patientParent.patientRotation = pos.zRot;
        patientParent.parent = pos.parent;
        patientParent.rotation = pos.rotation;
        patientParent.horizontal = pos.horizontal;
        patientParent.lockRotation = pos.lockRotation;

        // Saved parts are applied by index, so a position must list them in limbs order and not
        // exceed limbs.Length.
        for (int i = 0; i < pos.bodyParts.Count; i++)
        {
            bodyPart BP = currentPatient.limbs[i].GetComponent<bodyPart>();
            BP.eulerRotation = pos.bodyParts[i].eulerRotation;
            BP.tempTransform.rotation = Quaternion.Euler(pos.bodyParts[i].eulerRotation);
            BP.zRotation = pos.bodyParts[i].zRotation;
        }

        if (stool != null)
        {
            stool.SetActive(pos.stool);
        }

        if (freeReceiver != null)
        {
            freeReceiver.SetActive(pos.freeReceiver);
            freeReceiver.transform.localPosition = pos.freeReceiverPosition;
        }

        if(headRest != null)
        {
            headRest.SetActive(pos.headRest);
        }

        // Set only by a load; Awake resets it for each scene.
        patientInRoom = true;
    }

    public void saveGoldPosition()
    {
    }

    public static patientControl Instance()
    {
        if (!PatientControl)
        {
            PatientControl = FindObjectOfType(typeof(patientControl)) as patientControl;
            if (!PatientControl)
                Debug.LogError("There needs to be one active patientControl script on a GameObject in your scene.");
        }
        return PatientControl;
    }
}
