/*
 * Forces the current body part to the head on every frame in which a part is selected, that is,
 * when the index is above -1.
 */
using UnityEngine;

public class patientHeadOnly : MonoBehaviour
{
    public bodyPart head;

    patientControl control;
    patientGui gui;

    void Start()
    {
        control = GetComponent<patientControl>();
        gui = GetComponent<patientGui>();
    }

    void Update()
    {
        if (control.selectedBodyPart > -1) { control.currentBodyPart = head; }
    }
}
