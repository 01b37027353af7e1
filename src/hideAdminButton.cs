using UnityEngine;
using UnityEngine.UI;

public class hideAdminButton : MonoBehaviour {
	
	//simply hides this object unless the License has admin rights
	void Start () {
        // Runs once at Start, so a later change of license rights does not show or hide the
        // button.
        this.gameObject.SetActive(licenseManager.Admin);
	}
}
