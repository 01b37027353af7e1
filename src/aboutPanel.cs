using UnityEngine;
using UnityEngine.UI;
using System;

public class aboutPanel : MonoBehaviour {


    public Text versionText;
    public Text licenceText;
    public Text copyrightText;


    licenseManager manager;

    void Start () {
        manager = licenseManager.Instance();
        updateForm();
	}

    private void updateForm()
    {
        licenceText.text = "Version: " + manager.license.ProductVersion + "\n\n" + "License Type: ";
        // The edition label comes from the static licenseManager.Student flag, not from the
        // license object.
        if (licenseManager.Student)
        {
            licenceText.text += "Student Edition";
        }
        else
        {
            licenceText.text += "Institution Edition";
        }

        licenceText.text += "\n" +"Licence ID: " + manager.license.LicenseID;

        copyrightText.text = "Copyright " + DateTime.Now.Year + " obbeNex Pty Ltd";
    }
}
