using UnityEngine;
using UnityEngine.UI;

public class guiTabs : MonoBehaviour
{

	[HideInInspector]
	public GameObject[] tabs;
	public GameObject[] contentPanel;
	public GameObject panelFiller;
	public int selectedTab = 0;

	[HideInInspector]
	public Transform selectedTabPanel;

	// Use this for initialization
	void Start ()
    {

	}

	// Update is called once per frame
	void Update ()
    {

	}

	void refreshTabs()
    {

	}

	/// <summary>
	/// Clears the selected panel so the group has none selected when it is next enabled.
	/// </summary>
	void OnDisable()
    {
		selectedTabPanel = null;
	}

}
