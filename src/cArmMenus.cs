/*
 * Extends the menu manager so the technical-standards panel shows only with the tutorial menu. The
 * main, admin, assessment and return-to-main transitions hide it. tutorialGo starts a tutorial
 * from the standard file chosen on the panel, and nextXray asks for confirmation before reopening
 * the tutorial menu.
 */
using Quavoro.Language;
using UnityEngine;
using UnityEngine.Events;

public class cArmMenus : menuManager
{
    public GameObject standardsPanel;
    public showGold[] thingsToMove;

    public override void mainMenuOn()
    {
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
        ModalPanel.Instance().Choice("Confirmation", "Are you sure you are ready to move onto the next projection?", openTute, null);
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
        // Without a valid selection, nothing is loaded and a message asks the user to pick a
        // standard.
        if (standardsPanel.GetComponent<fillGoldPanel>().valid)
        {
            menuOn = false;
            modes.mode = 0;
            // The file name is the panel's file string plus .dat, and it is set before
            // loadStandard runs; cArmStandard.LoadData reads its values from this name.
            standardsManager.standardFile = standardsPanel.GetComponent<fillGoldPanel>().fileString + ".dat";
            standard.loadStandard();
            foreach (showGold g in thingsToMove)
            {
                g.goldOn();
            }
        }
        else
        {
            ModalPanel.Instance().Choice("Invalid selection", "Please select a technical standard to continue", null);
        }
    }
}
