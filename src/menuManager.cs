using UnityEngine;

public class menuManager : MonoBehaviour
{

    //ALL UI ASSETS: simple Gameobject that simplifies the state of games, as they only need to be called once here.
    public GameObject[] gameGui; //Each of the InGameUI states based upon the current mode
    public GameObject[] menuGui; //Each of the MenuUI screens present

    /// <summary>
    /// Static, so it holds across all instances and is read every frame by Update to pick which UI
    /// set is shown.
    /// </summary>
    public static bool menuOn; //is the game in it's Menu state

    public GameObject mainMenu;
    public GameObject tutorialMenu;
    public GameObject adminMenu;
    public GameObject assessmentMenu;

    public standardsManager standard;
    PostProcessManager ppm;

	//On Game load sets up the first panel of the MenuUI
    void Start()
    {
        menuOn = true;
        mainMenuOn();
    }


    /*
        When the game is in the menu, the InGameUI is hidden, the MenuUI is shown
        Camera movement and the idle screen are switched here as well.
    */
    void Update()
    {
        // Applied every frame, so the UI sets always follow menuOn, and toggling a GUI object by
        // hand elsewhere is overridden on the next frame.
        if (menuOn == true)
        {

            foreach (GameObject item in menuGui)
            {
                item.SetActive(true);
            }

            foreach (GameObject item in gameGui)
            {
                item.SetActive(false);
            }
            // The freeze flag and the movement component are set separately, so both are forced
            // into line with the menu state.
            if (!cameraManager.Instance().cameraFrozen)
                cameraManager.Instance().setCameraMovement(false);

            if (cameraManager.Instance().cameraMovement.enabled == true)
            {
                cameraManager.Instance().cameraMovement.enabled = false;
            }
            PostProcessManager.Instance.ToggleIdleScreen(true);

        }
        else
        {
            foreach (GameObject item in menuGui)
            {
                item.SetActive(false);
            }

            foreach (GameObject item in gameGui)
            {
                item.SetActive(true);
            }
            if (cameraManager.Instance().cameraFrozen)
                cameraManager.Instance().setCameraMovement(true);

            if (cameraManager.Instance().cameraMovement.enabled == false)
            {
                cameraManager.Instance().cameraMovement.enabled = true;
            }
            PostProcessManager.Instance.ToggleIdleScreen(false);
        }

    }


    //Other functionalities of the MenuUI, mainly because panels need to be turned on/off by oneanother
    public virtual void openMenu()
    {
        menuOn = true;
    }

    public virtual void returnToMain()
    {
        // menuOn is static, so it is set before the reload and keeps its value into the reloaded
        // scene.
        openMenu();
        mainMenuOn();
        // Reloads the current scene, which resets the patient and everything else in the scene.
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Each panel method activates exactly one of the four menu panels and deactivates the other
    /// three.
    /// </summary>
    public virtual void mainMenuOn()
    {
        tutorialMenu.SetActive(false);
        adminMenu.SetActive(false);
        assessmentMenu.SetActive(false);
        mainMenu.SetActive(true);
    }

    public virtual void tutorialMenuOn()
    {
        tutorialMenu.SetActive(true);
        adminMenu.SetActive(false);
        assessmentMenu.SetActive(false);
        mainMenu.SetActive(false);
    }

    public virtual void adminMenuOn()
    {  
        tutorialMenu.SetActive(false);
        adminMenu.SetActive(true);
        assessmentMenu.SetActive(false);
        mainMenu.SetActive(false);
    }


    public virtual void assessmentMenuOn()
    {
        tutorialMenu.SetActive(false);
        adminMenu.SetActive(false);
        assessmentMenu.SetActive(true);
        mainMenu.SetActive(false);
    }

    //Loads the very first scene of the game.
    public void returnToSplash()
    {
        Application.LoadLevel(0);
    }
}
