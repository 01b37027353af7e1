using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Loads the pose chosen in the positions scroller when the pointer is released.
/// </summary>
public class guiSetInitialPose : MonoBehaviour, IPointerUpHandler {

    //The patient control is how we refer to the model, this is set in the inspector
	public patientControl patientScript;

	//The positions panel has a scroller, which needs to reference the scroller script instead of the gameobject itself
    public scrollList scroller;

	//This button has custom coding behavior
    Button button;


    void Awake()
    {
        button = GetComponent<Button>();
    }

	
    /*
        Only called once the press is released, then the selected row on the Position scroller is used.

        Once released it calls the patientControl script and loads the initial position of the selected row.
    */
    public void OnPointerUp(PointerEventData data)
    {
        // selectedRow may be -1 when nothing is selected, and that value is passed on unchanged.
        int j = scroller.selectedRow;
        patientScript.loadInitialPosition(j);
    }
}
