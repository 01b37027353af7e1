/*
 * On start, a tutorial license closes the menu and sets mode 0 through tutorialGo, which is public
 * and can also be invoked directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ctMenus : MonoBehaviour 
{
	void Start () 
	{
		if(licenseManager.Instance().licenseType ==licenseTypes.tutorial)
		{
			tutorialGo();
		}
	}
	
	public void tutorialGo()
	{
		menuManager.menuOn = false;
		modes.mode = 0;
	}

}
