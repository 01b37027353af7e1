/*
 * On start, marks the patient as in the room through patientControl's static flag.
 */
using UnityEngine;

public class cArmManager : MonoBehaviour
{
    void Start()
    {
        patientControl.patientInRoom = true;
    }
    void Update()
    {
        
    }
}
