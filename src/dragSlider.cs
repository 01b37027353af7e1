/*
 * Drags the loaded set's start or end marker. onClickDown starts the drag. While it lasts, each
 * Update turns the mouse height relative to patientImage into a 0–1 value, written to endPos or
 * startPos depending on endPoint. onClickUp ends the drag.
 */
using UnityEngine;

public class dragSlider : MonoBehaviour {

    public bool moving;
    public bool endPoint;

    public Transform patientImage;
    public ctDataManager ctManager;
    private float posWhenClicked;

	
	// Update is called once per frame
	void Update () {
        if(moving)
        {
            // The value is the mouse's distance below the image's position divided by its height,
            // then clamped. Example: a height of 400 and the mouse 100 px below give 0.25; above
            // the image it clamps to 0.
            float pos = Mathf.Clamp01(-((Input.mousePosition.y - patientImage.position.y)/patientImage.GetComponent<RectTransform>().sizeDelta.y));

            if(endPoint)
            {
                ctManager.loadedSet.endPos = pos;
            }
            else
            {
                ctManager.loadedSet.startPos = pos;

            }
        }
    }

    public void onClickDown()
    {
        moving = true;
        if(endPoint)
        {
            posWhenClicked = ctManager.loadedSet.endPos;
        }
        else
        {
            posWhenClicked = ctManager.loadedSet.startPos;
        }
    }

    public void onClickUp()
    {
        moving = false;
    }
}
