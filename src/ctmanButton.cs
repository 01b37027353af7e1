/*
 * Highlights one row button of a scroll list. Each frame, the Image takes colour when the
 * scroller's selectedRow equals folderID and white otherwise. click() sets selectedRow, so the
 * highlight follows on the next Update and all other buttons in the list revert to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class ctmanButton : MonoBehaviour {


    public int folderID;
    public scrollList scroller;
    public Color colour = Color.white;

    Image image;
	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(scroller.selectedRow == folderID)
        {
            image.color = colour;
        }
        else
        {
            image.color = Color.white;
        }
	}

    public void click()
    {
        scroller.selectedRow = folderID;
    }
}
