/*
 * Turns number-key releases into scene actions each frame. Without Ctrl, keys 1–5 pick a machine
 * part through selectedMachine. With Ctrl, keys 1–5 switch the camera, 6 jumps to a room and 7
 * toggles the skeleton. While an InputField has focus no shortcut fires, so digits typed into a
 * text box stay in the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTHotkeys : MonoBehaviour {

    public machineGeneral machine;
    public cameraManager camera;
    public jumpToRoom room;
    public skeleton skele;
    public patientControl patient;

	// Update is called once per frame
	void Update ()
    {
        // A focused InputField swallows every hotkey for this frame.
        if((UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)&&(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null))
        {
            return;
        }

        bool ctrl = Input.GetKey(KeyCode.LeftControl)|Input.GetKey(KeyCode.RightControl);

		// Keys and part indices are not in the same order: key 1 selects part 1 but key 2 selects
		// part 0.
		if(Input.GetKeyUp(KeyCode.Alpha1)&!ctrl)
		{
			selectedMachine(1);
		}

		if(Input.GetKeyUp(KeyCode.Alpha2)&!ctrl)
		{
			selectedMachine(0);
		}

		if(Input.GetKeyUp(KeyCode.Alpha3)&!ctrl)
		{
			selectedMachine(2);
		}

		if(Input.GetKeyUp(KeyCode.Alpha4)&!ctrl)
		{
			selectedMachine(3);
		}

		if(Input.GetKeyUp(KeyCode.Alpha5)&!ctrl)
		{
			selectedMachine(4);
		}

		if(ctrl&Input.GetKeyUp(KeyCode.Alpha1))
		{
			camera.switchCamera(0);
		}

		if(ctrl&Input.GetKeyUp(KeyCode.Alpha2))
		{
			camera.switchCamera(1);
		}

		if(ctrl&Input.GetKeyUp(KeyCode.Alpha3))
		{
			camera.switchCamera(2);
		}

		if(ctrl&Input.GetKeyUp(KeyCode.Alpha4))
		{
			camera.switchCamera(3);
		}

		if(ctrl&Input.GetKeyUp(KeyCode.Alpha5))
		{
			camera.switchCamera(4);
		}

        if(ctrl&Input.GetKeyUp(KeyCode.Alpha6))
        {
            room.toRoom();
        }

		if(ctrl&Input.GetKeyUp(KeyCode.Alpha7))
		{
			skele.toggle();
		}


    }

    /// <summary>
    /// Picking a machine part also clears the patient's body-part selection, setting the index to
    /// -1 and the current part to null.
    /// </summary>
    void selectedMachine(int index)
    {
		machine.selectedPart = index;
        this.patient.selectedBodyPart = -1;
        this.patient.currentBodyPart = null;
    }
}
