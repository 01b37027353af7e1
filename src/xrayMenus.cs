/*
 * Extends menuManager so the standards panel shows only with the tutorial menu and is hidden when
 * switching to the main, admin or assessment menus or returning. tutorialGo starts a tutorial only
 * after a standard has been chosen on that panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class xrayMenus : menuManager
{
    public GameObject standardsPanel;

    public override void mainMenuOn()
    {
        // The panel is hidden before the base call here but after it in the other overrides.
        standardsPanel.SetActive(false);
        base.mainMenuOn();
    }

    public override void tutorialMenuOn()
    {
        base.tutorialMenuOn();
        standardsPanel.SetActive(true);
    }

    public void openTute()
    {
        openMenu();
        tutorialMenuOn();
    }

    public void nextXray()
    {
        // Confirming reopens the menu on the tutorial page. Declining passes null, so nothing
        // happens.
        ModalPanel.Instance().Choice("Confirmation", "Are you sure you are ready to move onto the next projection?", new UnityAction(openTute), null);
    }

    public override void adminMenuOn()
    {
        base.adminMenuOn();
        standardsPanel.SetActive(false);
    }

    public override void assessmentMenuOn()
    {
        base.assessmentMenuOn();
        standardsPanel.SetActive(false);
    }

    public override void returnToMain()
    {
        base.returnToMain();
        standardsPanel.SetActive(false);
    }

    public void tutorialGo()
    {
        if (standardsPanel.GetComponent<fillGoldPanel>().valid)
        {
            menuOn = false;
            modes.mode = 0;
            // fileString "chest" becomes "chest.dat". It is set before loadStandard so that
            // xRayStandard.LoadData, which reads standardsManager.standardFile, finds this file.
            standardsManager.standardFile = standardsPanel.GetComponent<fillGoldPanel>().fileString + ".dat";
            standard.loadStandard();
        }
        else
        {
            // The choice dialog is shown with no action attached.
            ModalPanel.Instance().Choice("Invalid selection", "Please select a technical standard to continue", null);
        }
    }
}
