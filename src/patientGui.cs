/*
 * Drives the limb control panel. The panel is shown while patientControl reports a selected part,
 * and the six buttons are rewired whenever the selected part changes. The buttons form three
 * pairs. Each pair is bound to the rotation axis named by one of the part's rotateOrder values,
 * enabled by its flex, adduct or rotate flag, and labelled from its text fields. The labels read
 * at Start serve as defaults.
 */
using UnityEngine;
using UnityEngine.UI; //for toggling text games

public class patientGui : MonoBehaviour
{
    public GameObject patientGuiObject;
    public Text textTitle; //text field that says which part of the body has been selected
    public Button[] buttons;

    patientControl patientController;
    bodyPart previousBodyPart;

    /// <summary>
    /// Holds the button labels as found at Start, indexed the same way as buttons.
    /// </summary>
    string[] originalButtonNames;

    void Start()
    {
        patientController = GetComponent<patientControl>();

        // Indices up to 5 are used later, so at least six buttons are needed, and each must have a
        // Text child.
        originalButtonNames = new string[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            originalButtonNames[i] = buttons[i].GetComponentInChildren<Text>().text;
        }
    }

    void Update()
    {
        // Visibility is set again every frame from patientControlOn, which patientControl derives
        // from selectedBodyPart.
        if (patientController.patientControlOn)
        {
            if (patientGuiObject != null)
            {
                patientGuiObject.SetActive(true);
            }
        }
        else
        {
            if (patientGuiObject != null)
            {
                patientGuiObject.SetActive(false);
            }
        }

        // This block runs only when the part changes to a non-null one, so deselecting leaves the
        // bindings and labels as they were. Reselecting the same part after a deselect does
        // rebind, because previousBodyPart was null in between.
        if (patientController.currentBodyPart != previousBodyPart && patientController.currentBodyPart != null)
        {
            if (textTitle != null)
            {
                textTitle.text = patientController.currentBodyPart.displayName;
            }

            int[] rotateOrders = new int[3];
            rotateOrders[0] = patientController.currentBodyPart.rotateOrder1;
            rotateOrders[1] = patientController.currentBodyPart.rotateOrder2;
            rotateOrders[2] = patientController.currentBodyPart.rotateOrder3;

            // Pair r uses buttons 2r and 2r+1; for example, r = 1 covers buttons 2 and 3.
            for (int r = 0; r < 3; r++)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Each of these buttons must carry a limbButtonEvents component.
                    limbButtonEvents LBE = buttons[i + r * 2].GetComponent<limbButtonEvents>();
                    // This gives -1 for the first button of a pair and +1 for the second: i = 0
                    // gives 0*2-1 = -1, and i = 1 gives 1*2-1 = 1.
                    LBE.speed = i % 2 * 2 - 1;
                    LBE.currentPart = patientController.currentBodyPart;
                    // rotateOrder values 1, 2 and 3 select Y, Z and the Zlast variant. Any other
                    // value, such as 0, falls to X.
                    switch (rotateOrders[r])
                    {
                        case 3:
                            LBE.startFunction = patientController.currentBodyPart.startRotateZlast;
                            LBE.stopFunction = patientController.currentBodyPart.stopRotateZlast;
                            break;
                        case 2:
                            LBE.startFunction = patientController.currentBodyPart.startRotateZ;
                            LBE.stopFunction = patientController.currentBodyPart.stopRotateZ;
                            break;
                        case 1:
                            LBE.startFunction = patientController.currentBodyPart.startRotateY;
                            LBE.stopFunction = patientController.currentBodyPart.stopRotateY;
                            break;
                        default:
                            LBE.startFunction = patientController.currentBodyPart.startRotateX;
                            LBE.stopFunction = patientController.currentBodyPart.stopRotateX;
                            break;
                    }
                }
            }

            // Enabling is fixed by button index: flex governs buttons 0 and 1, adduct 2 and 3,
            // rotate 4 and 5, whatever axis rotateOrders bound to each pair.
            if (patientController.currentBodyPart.flex)
            {
                buttons[0].interactable = true;
                buttons[1].interactable = true;
            }
            else
            {
                buttons[0].interactable = false;
                buttons[1].interactable = false;
            }

            if (patientController.currentBodyPart.adduct)
            {
                buttons[2].interactable = true;
                buttons[3].interactable = true;
            }
            else
            {
                buttons[2].interactable = false;
                buttons[3].interactable = false;
            }

            if (patientController.currentBodyPart.rotate)
            {
                buttons[4].interactable = true;
                buttons[5].interactable = true;
            }
            else
            {
                buttons[4].interactable = false;
                buttons[5].interactable = false;
            }

            // An empty label falls back to the text read in Start, so labels don't carry over from
            // a previous part. The panel is still hidden in the frame a part is first selected, so
            // the labels are found with inactive children too.
            if (!string.IsNullOrEmpty(patientController.currentBodyPart.flexionText))
            {
                buttons[0].GetComponentInChildren<Text>(true).text = patientController.currentBodyPart.flexionText;
            }
            else
            {
                buttons[0].GetComponentInChildren<Text>(true).text = originalButtonNames[0];
            }

            if (!string.IsNullOrEmpty(patientController.currentBodyPart.extensionText))
            {
                buttons[1].GetComponentInChildren<Text>(true).text = patientController.currentBodyPart.extensionText;
            }
            else
            {
                buttons[1].GetComponentInChildren<Text>(true).text = originalButtonNames[1];
            }

            if (!string.IsNullOrEmpty(patientController.currentBodyPart.abductionText))
            {
                buttons[2].GetComponentInChildren<Text>(true).text = patientController.currentBodyPart.abductionText;
            }
            else
            {
                buttons[2].GetComponentInChildren<Text>(true).text = originalButtonNames[2];
            }

            if (!string.IsNullOrEmpty(patientController.currentBodyPart.adductionText))
            {
                buttons[3].GetComponentInChildren<Text>(true).text = patientController.currentBodyPart.adductionText;
            }
            else
            {
                buttons[3].GetComponentInChildren<Text>(true).text = originalButtonNames[3];
            }

            if (!string.IsNullOrEmpty(patientController.currentBodyPart.lateralText))
            {
                buttons[4].GetComponentInChildren<Text>(true).text = patientController.currentBodyPart.lateralText;
            }
            else
            {
                buttons[4].GetComponentInChildren<Text>(true).text = originalButtonNames[4];
            }

            if (!string.IsNullOrEmpty(patientController.currentBodyPart.medialText))
            {
                buttons[5].GetComponentInChildren<Text>(true).text = patientController.currentBodyPart.medialText;
            }
            else
            {
                buttons[5].GetComponentInChildren<Text>(true).text = originalButtonNames[5];
            }
        }
        // This is recorded every frame, including null, so the change test compares against the
        // previous frame's part.
        previousBodyPart = patientController.currentBodyPart;
    }
}
