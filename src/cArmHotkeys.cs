/*
 * Reads number keys each frame, acting on key release. Without Ctrl, keys 1 to 3 select machine
 * parts 1 to 3 and clear the patient's body-part selection. With Ctrl, keys 1 to 7 switch to
 * cameras 0 to 6, and key 8 toggles the skeleton.
 */
using UnityEngine;

public class cArmHotkeys : MonoBehaviour {

    public machineGeneral machine;
    public cameraManager camera;
    public skeleton skele;
    public patientControl patient;

    void Update()
    {
        //YAY CTRL!!
        bool ctrl = (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));

        //KEYCODES
        if(Input.GetKeyUp(KeyCode.Alpha1) & !ctrl)
        {
            selectedMachine(1);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2) & !ctrl)
        {
            selectedMachine(2);
        }
        if (Input.GetKeyUp(KeyCode.Alpha3) & !ctrl)
        {
            selectedMachine(3);
        }

        //CAMERAS!!
        if(ctrl&& Input.GetKeyUp(KeyCode.Alpha1))
        {
            camera.switchCamera(0);
        }
        if (ctrl&& Input.GetKeyUp(KeyCode.Alpha2))
        {
            camera.switchCamera(1);
        }
        if (ctrl&& Input.GetKeyUp(KeyCode.Alpha3))
        {
            camera.switchCamera(2);
        }
        if (ctrl&& Input.GetKeyUp(KeyCode.Alpha4))
        {
            camera.switchCamera(3);
        }
        if (ctrl&& Input.GetKeyUp(KeyCode.Alpha5))
        {
            camera.switchCamera(4);
        }
        if (ctrl&& Input.GetKeyUp(KeyCode.Alpha6))
        {
            camera.switchCamera(5);
        }
        if (ctrl&& Input.GetKeyUp(KeyCode.Alpha7))
        {
            camera.switchCamera(6);
        }

        if (ctrl && Input.GetKeyUp(KeyCode.Alpha8))
        {
            skele.toggle();
        }

    }

    void selectedMachine(int index)
    {
        // Picking a machine part clears the patient's body-part selection at the same time, using
        // -1 and null.
        machine.selectedPart = index;
        patient.selectedBodyPart = -1;
        patient.currentBodyPart = null;
    }
}
