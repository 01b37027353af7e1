using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Quavoro.Language;

/// <summary>
/// Sits on each list button prefab. buttonID is the button's index in itemsList, set by
/// refreshScroll.
/// </summary>
public class scrollButton : MonoBehaviour
{

	public Button button;
	public Text label;
	public int buttonID;

}

[System.Serializable]
public class item
{

	public string text;
	int buttonID;
    public bool removeStartNumbers = true;

	public item(string newText)
    {
		text = newText;
	}

}

public class scrollList : MonoBehaviour
{

	//attach this to a scrollview
	//then add items to the itemslist through getting the script on the parent
	//call "refreshScroll" when you've added all items

	//delegate will update you when you change the selected row
	public delegate void OnChange(int selectedRow);

	public OnChange onChange;

	//sizing
	[Header("sizing stuff")]
	public float scrollerWidth = 16f;

	public int selectedRow = 0;
	public float scrollValue;

	//items
	public GameObject listButton;
	public Transform contentArea;
	public GameObject scroller;
	public GameObject upButton;
	public GameObject downButton;
	public List<item> itemsList;

	float buttonWidth;
	float buttonHeight;
	int numberVisible;
	GameObject[] buttons;

	public Scrollbar scrollBar;

	public Color highlightColour = Color.blue;
	public Color highlightText = Color.white;

	int lastSelected = -1;
	bool initialized = false;

	void Awake()
    {
		scrollBar = scroller.GetComponent<Scrollbar>();
	}
	// Use this for initialization
	void Start()
    {
		//create all the items (call when you add an item at a later date, otherwise called automatically because the itemslist is empty at start)
		refreshScroll();
	}

	// Update is called once per frame
	void Update()
    {
		// Colours are rewritten only when the selection changes, not every frame.
		if (selectedRow != lastSelected)
        {
			highlightSelected();
			lastSelected = selectedRow;
		}
		// Set by initializeScroll, so the scrollbar is put at value 1 on the first Update after
		// each rebuild.
		if (initialized)
        {
			scrollBar.value = 1;
			initialized = false;
		}
		//make sure the selected row is valid
		if (selectedRow >= itemsList.Count)
        {
			selectedRow = -1;
		}
	}

	public void refreshScroll()
    {
		initializeScroll();
		//kill the old buttons then make new ones 
		if (buttons != null)
        {
			foreach (GameObject g in buttons)
            {
				GameObject.Destroy(g);
			}
		}
		// Slot i holds the button for itemsList[i], and i is also that button's buttonID.
		buttons = new GameObject[itemsList.Count];
		for (int i = 0; i < itemsList.Count; i++)
        {
			item item = itemsList[i];
			GameObject newButton = Instantiate(listButton) as GameObject;
			scrollButton button = newButton.GetComponent<scrollButton>();

			// Text must be non-empty here. Digits and hyphens are stripped anywhere, not only at
			// the start: "3. Blood-pressure" becomes "3Blood-pressure", then "Bloodpressure"
			// before translation.
			if (item.removeStartNumbers && char.IsDigit(item.text[0]))
            {
                string displayText = item.text.Replace(". ", string.Empty);
                displayText = Regex.Replace(displayText.Replace(".", string.Empty), @"[\d-]", string.Empty);
                displayText = displayText.Trim();
                displayText = LanguageManager.Instance.GetTranslation(displayText);
                button.label.text = displayText;
            }
            else
            {
                button.label.text = LanguageManager.Instance.GetTranslation(item.text);
            }
            
			button.buttonID = i;
			button.button.onClick.RemoveAllListeners();
			// button is declared inside the loop, so each listener captures its own button.
			button.button.onClick.AddListener(()=> buttonClick(button));
			newButton.transform.SetParent(contentArea);
			// SetParent keeps the world position, so scale and local position are reset to sit in
			// the content layout.
			newButton.transform.localScale = new Vector3(1, 1, 1);
			newButton.transform.localPosition = new Vector3(0, 0, 0);
			buttons[i] = newButton;
		}
		//only show the scroller if we need it
		if (itemsList.Count > numberVisible)
        {
			scroller.SetActive(true);
		}
		else
        {
			scroller.SetActive(false);
		}
		//highlight the selected
		highlightSelected();
	}

	public void initializeScroll()
    {

		// Example: view height 200 and minHeight 41 give buttonHeight 40, so 5 rows are visible.
		buttonHeight = listButton.GetComponent<LayoutElement>().minHeight - 1;
		numberVisible = (int)Mathf.Floor(transform.GetComponent<RectTransform>().sizeDelta.y / buttonHeight);
		// One step per possible first visible row: 12 items with 5 visible give 8 steps.
		scrollBar.numberOfSteps = itemsList.Count - numberVisible + 1;
		initialized = true;
		// One mouse-wheel notch moves one row.
		GetComponent<ScrollRect>().scrollSensitivity = buttonHeight;
	}

	/// <summary>
	/// A selectedRow of -1 leaves every button unhighlighted.
	/// </summary>
	public void highlightSelected()
    {
		for (int i = 0;i < buttons.Length; i++)
        {
			if (selectedRow == i)
            {
				buttons[i].GetComponent<Image>().color = highlightColour;
				buttons[i].GetComponent<scrollButton>().label.color = highlightText;
			}
			else
            {
				buttons[i].GetComponent<Image>().color = Color.white;
				buttons[i].GetComponent<scrollButton>().label.color = Color.black;
			}
		}
	}
	
	void buttonClick(scrollButton b)
    {
		selectedRow = b.buttonID;
		if (onChange != null)
        {
			onChange(selectedRow);
		}
	}

	public void scrollup()
    {
		// One row per click: 12 items with 5 visible move the value by 1/7.
		scrollBar.value = scrollBar.value + (1f/((float)itemsList.Count - (float)numberVisible));
	}
	
	public void scrollDown()
    {
		scrollBar.value = scrollBar.value - (1f / ((float)itemsList.Count - (float)numberVisible));
	}

}
