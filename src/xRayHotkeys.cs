/*
 * Maps number keys to shortcuts, checked every frame. Without Ctrl, keys 1 to 8 select machine
 * parts. With Ctrl, keys 1 to 6 switch to cameras 0 to 5, key 7 jumps to a room, key 8 toggles the
 * skeleton and key 9 toggles the tube measure.
 */
using UnityEngine;

public class xRayHotkeys : MonoBehaviour {
	public machineGeneral machine;
	public cameraManager camera;
	public jumpToRoom room;
	public skeleton skele;
	public tubeMeasure tube;
	public patientControl patient;
	void Update()
	{
		// Either Ctrl key counts. Each digit key is tested against this flag, so one press fires
		// either the plain shortcut or the Ctrl shortcut, never both.
		bool modifier = (Input.GetKey(KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl));
		// Keys are not mapped to part indexes in order: key 1 selects part 2, key 3 selects part 0
		// and key 4 selects part 7.
		if (Input.GetKeyUp(KeyCode.Alpha1) && !modifier) { selectedMachine(2);}
		if (Input.GetKeyUp(KeyCode.Alpha2) && !modifier) { selectedMachine(3);}
		if (Input.GetKeyUp(KeyCode.Alpha3) && !modifier) { selectedMachine(0);}
		if (Input.GetKeyUp(KeyCode.Alpha4) && !modifier) { selectedMachine(7);}
		if (Input.GetKeyUp(KeyCode.Alpha5) && !modifier) { selectedMachine(1);}
		if (Input.GetKeyUp(KeyCode.Alpha6) && !modifier) { selectedMachine(6);}
		if (Input.GetKeyUp(KeyCode.Alpha7) && !modifier) { selectedMachine(4);}
		if (Input.GetKeyUp(KeyCode.Alpha8) && !modifier) { selectedMachine(5);}
		
		if (modifier && Input.GetKeyUp(KeyCode.Alpha1)) { camera.switchCamera(0);}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha2)) { camera.switchCamera(1);}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha3)) { camera.switchCamera(2);}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha4)) { camera.switchCamera(3);}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha5)) { camera.switchCamera(4);}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha6)) { camera.switchCamera(5);}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha7)) { room.toRoom();}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha8)) { skele.toggle();}
		if (modifier && Input.GetKeyUp(KeyCode.Alpha9)) { tube.toggle();}
	}

	/// <summary>
	/// Selecting a machine part also clears the patient's body-part selection, setting its index to
	/// -1 and the current part to null.
	/// </summary>
	private void selectedMachine(int index)
	{
		machine.selectedPart = index;
		patient.selectedBodyPart = -1;
		patient.currentBodyPart = null;
	}
}
