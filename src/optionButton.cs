/*
 * Sets up a menu option row that sizes itself to its content, and switches its text colour between
 * white on mouseEnter and black on mouseExit or on any left mouse release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class optionButton : MonoBehaviour
{
    public Text textObject;
    private Button button;
    public void mouseEnter()
    {
        textObject.color = Color.white;
    }
    public void mouseExit()
    {
        textObject.color = Color.black;
    }
    private void Awake()
    {
        // Layout parts are added only when absent, so ones already on the object keep their own
        // settings.
        if (!this.GetComponent<HorizontalLayoutGroup>())
        {
            HorizontalLayoutGroup horizontalOptions = this.gameObject.AddComponent<HorizontalLayoutGroup>();
            // Children are laid out left-aligned at their preferred widths, with 8 units of
            // padding at each side.
            horizontalOptions.childAlignment = TextAnchor.MiddleLeft;
            horizontalOptions.childControlHeight = true;
            horizontalOptions.childControlWidth = true;
            horizontalOptions.childScaleHeight = false;
            horizontalOptions.childScaleWidth = false;
            horizontalOptions.childForceExpandHeight = false;
            horizontalOptions.childForceExpandWidth = false;
            horizontalOptions.padding = new RectOffset(8,8,0,0);
        }
        if (!this.GetComponent<ContentSizeFitter>())
        {
            ContentSizeFitter sizer = this.gameObject.AddComponent<ContentSizeFitter>();
            // The row width follows its text, and dropDownPanel reads that width when it sizes a
            // panel.
            sizer.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            sizer.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Any left release resets the colour, wherever the pointer is.
        if (Input.GetMouseButtonUp(0))
        {
            textObject.color = Color.black;
        }
    }
}
