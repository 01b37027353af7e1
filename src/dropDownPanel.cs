using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel of optionButtons that takes the width of its widest option and closes on a mouse release
/// after opening.
/// </summary>
public class dropDownPanel : MonoBehaviour
{

    private bool panelOpen = false;
    private bool closePanel = false;

    private void Awake()
    { 
    }
    // Start is called before the first frame update
    void Start()
    {
        if (!this.GetComponent<LayoutElement>())
        {
            this.gameObject.AddComponent<LayoutElement>();
        }
        // Ignored by the parent layout group, so the panel keeps its own size and position.
        this.GetComponent<LayoutElement>().ignoreLayout = true;//to stop horizonal layout coming through sent panel thing
        // The widths set by the last run are cleared first, so the panel can shrink to options
        // that became narrower.
        foreach (optionButton o in GetComponentsInChildren<optionButton>())
        {
            o.GetComponent<LayoutElement>().minWidth = -1;
        }
        // Lays out the buttons so their fitted widths are current before they are measured.
        Canvas.ForceUpdateCanvases();
        //Resize to correct width
        optionButton[] buttons = GetComponentsInChildren<optionButton>();
        float maxWidth = 0;
        foreach (optionButton o in buttons)
        {
            maxWidth = Mathf.Max(o.transform.GetComponent<RectTransform>().sizeDelta.x, maxWidth);
        }
        Vector2 newSize = this.transform.GetComponent<RectTransform>().sizeDelta;
        newSize.x = maxWidth;
        this.transform.GetComponent<RectTransform>().sizeDelta = newSize;
        //resize the buttons to fit
        foreach (optionButton b in buttons)
        {
            // Every option takes the widest width so the rows line up.
            b.gameObject.GetComponent<LayoutElement>().minWidth = maxWidth;
        }
        Canvas.ForceUpdateCanvases();

        // A nested panel is moved right by half its parent panel's width. x is zeroed first so
        // repeated runs from OnEnable don't add up.
        if (this.transform.parent.GetComponentInParent<dropDownPanel>(true))
        {
            dropDownPanel parentPanel = (this.transform.parent.GetComponentInParent<dropDownPanel>(true));
            Vector3 newPos = this.transform.localPosition;
            newPos.x = 0;
            newPos.x += parentPanel.transform.GetComponent<RectTransform>().sizeDelta.x * .5f;
            Debug.Log("PREV " + this.transform.position.ToString() + " NEW " + newPos.ToString());
            this.transform.localPosition = newPos;
        }
    }

    private void OnEnable()
    {
        // Re-running Start on each show lets size and position follow changed options.
        Start();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        //closing the menu
        if (panelOpen && Input.GetMouseButtonUp(0))
        {
            this.gameObject.SetActive(false);
            closePanel = true;
            panelOpen = false;
        }
        // panelOpen is set only at the end of a frame in which the panel is active. A release in
        // the frame it opens does not close it.
        if (this.gameObject.activeSelf)
        {
            panelOpen = true;
        }
    }
}
