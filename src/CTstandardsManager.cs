/*
 * Extends the standards manager for the CT screen: a left click outside the gold panel, once its
 * slide animation has finished, calls displayUser, and releasing the mouse clears goldJustOff.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CTstandardsManager : standardsManager
{
    public RectTransform goldPanel;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && goldBool && showGold.elapsedTime >= showGold.moveTime && !mouseOverGoldPanel())
        {
            displayUser();
        }

        if (goldJustOff && Input.GetMouseButtonUp(0))
        {
            goldJustOff = false;
        }
    }

    private bool mouseOverGoldPanel()
    {
        bool result = false;

        // The test treats position as the panel's lower-left corner and sizeDelta as its size in
        // screen pixels; e.g. position (100, 50) and size (300, 200) cover x 100 to 400 and y 50
        // to 250.
        bool xBool = Input.mousePosition.x >= goldPanel.position.x && Input.mousePosition.x <= (goldPanel.position.x + goldPanel.sizeDelta.x);
        bool yBool = Input.mousePosition.y >= goldPanel.position.y && Input.mousePosition.y <= (goldPanel.position.y + goldPanel.sizeDelta.y);

        if (xBool && yBool) { result = true; }

        return result;
    }
}
