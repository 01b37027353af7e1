using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a tab button with its name; it has no behaviour of its own.
/// </summary>
public class guiTab : MonoBehaviour
{
	public Button tabButton;
	public string tabName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
