/*
 * Password-gated admin screen that switches among its sub-panels (password, main, change password,
 * new standard, data path) by toggling GameObjects, and manages technical standard .dat files
 * picked in the fillGoldPanel. Each time it is enabled it reloads the password from
 * quavoroCfgFile, and authentication lasts only until it is disabled. Editing or creating a
 * standard sets the static modes.mode, standardsManager.standardFile and menuManager.menuOn and
 * hides the menu; returnToAdmin brings the screen back already authenticated. Password and data
 * folder changes are written back through quavoroCfgFile.saveFile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class adminPanel : MonoBehaviour {

    public standardsManager standard;

    [HideInInspector]
    public string password = "";

    public GameObject mainAdminPanel;
    public GameObject passwordPanel;
    public GameObject changePasswordPanel;
    public GameObject newPanel;
    public fillGoldPanel standardsPanel;
    public GameObject dataPathPanel;

    public InputField passwordInput;
    public InputField currentPasswordInput;
    public InputField newPasswordInput;

    public InputField newStandardInput;

    public InputField pathInput;

    /// <summary>
    /// Set by a correct password or by returnToAdmin, and cleared in OnDisable, so reopening the
    /// panel asks for the password again.
    /// </summary>
    bool authenticated;



    void Start () {
	
	}

    private void OnEnable()
    {
        // Reading the config runs quavoroCfgFile.readFileActions, which may also load the password
        // from the remote config in the data folder.
        quavoroCfgFile.Instance().readFile();
        password = quavoroCfgFile.Instance().password;

        // A stored password shorter than 3 characters, including an empty one, is replaced by the
        // built-in default.
        if(password.Length < 3)
        {
            //default password
            password = "obbeNex";
        }

        // When already authenticated (after returnToAdmin) the password panel is skipped; that
        // branch leaves passwordPanel as it was.
        if (!authenticated)
        {
            passwordPanel.SetActive(true);
            changePasswordPanel.SetActive(false);
            mainAdminPanel.SetActive(false);
            standardsPanel.gameObject.SetActive(false);
            newPanel.SetActive(false);
            dataPathPanel.SetActive(false);
        }
        else
        {
            changePasswordPanel.SetActive(false);
            mainAdminPanel.SetActive(true);
            standardsPanel.gameObject.SetActive(true);
            newPanel.SetActive(false);
            dataPathPanel.SetActive(false);
        }
    }

    private void OnDisable()
    {
        authenticated = false;
    }

    /// <summary>
    /// Opens the new-standard panel only when checkSelectedFolders accepts every folder level above
    /// the last.
    /// </summary>
    public void newButton()
    {
        if (checkSelectedFolders())
        {
            mainAdminPanel.SetActive(false);
            standardsPanel.gameObject.SetActive(false);
            newPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Renames the selected standard's .dat within its folder to the name typed in the new-standard
    /// panel.
    /// </summary>
    public void renameButton()
    {
        // fileString is the selected standard's path without its extension, so ".dat" is added to
        // both the source and the destination. A name of 0 or 1 characters is rejected.
        if (standardsPanel.valid && newStandardInput.text.Length > 1)
        {
            File.Move(standardsPanel.fileString + ".dat", Path.GetDirectoryName(standardsPanel.fileString) + "/" + newStandardInput.text + ".dat");
            newStandardInput.text = "";
            // Reloads the deepest list (index selectedNames.Length - 1) and clears its selected
            // row, so the row no longer refers to the old file name.
            standardsPanel.updateList(standardsPanel.selectedNames.Length - 1);
            standardsPanel.scrollers[standardsPanel.selectedNames.Length - 1].refreshScroll();
            standardsPanel.scrollers[standardsPanel.selectedNames.Length - 1].selectedRow = -1;
        }
        else
        {
            ModalPanel.Instance().Choice("Enter name", "Please enter a valid name for the new technical standard", null);
        }
    }

    public void removeButton()
    {
        if (standardsPanel.valid)
        {
            // Nothing is deleted here; removeStandard runs only as the confirm callback of the
            // dialog.
            ModalPanel.Instance().Choice("Confirm", "Are you sure you wish to delete the selected technical standard - this can not be undone", removeStandard, null);
        }
    }

    void removeStandard()
    {
        if (standardsPanel.valid)
        {
            // In the editor the file is kept, only a log line is written, and the list is not
            // refreshed.
            if (Application.isEditor)
            {
                Debug.Log("would have deleted" + standardsPanel.fileString + ".dat if not in editor");
            }
            else
            {
                File.Delete(standardsPanel.fileString + ".dat");
                standardsPanel.updateList(standardsPanel.selectedNames.Length - 1);
                standardsPanel.scrollers[standardsPanel.selectedNames.Length - 1].refreshScroll();
                standardsPanel.scrollers[standardsPanel.selectedNames.Length - 1].selectedRow = -1;
            }


        }
    }

    /// <summary>
    /// Sets mode 2 and the static standardFile before calling loadStandard and displayGold on the
    /// referenced standardsManager, then hides the menu and clears goldBool.
    /// </summary>
    public void editButton()
    {
        if (standardsPanel.valid)
        {
            modes.mode = 2;
            standardsManager.standardFile = standardsPanel.fileString + ".dat";
            standard.loadStandard();
            standard.displayGold();
            menuManager.menuOn = false;
            standardsManager.goldBool = false;
        }
    }

    /// <summary>
    /// Unlike editButton, nothing is loaded: it records the path of a file that does not exist yet
    /// under baseDir/selectedNames[0]/selectedNames[1]. For example baseDir "D", names "A" and "B"
    /// and input "X" give D/A/B/X.dat. The typed name is also stored as the last selection.
    /// </summary>
    public void submitNew()
    {
        if (checkSelectedFolders())
        {
            if (newStandardInput.text.Length > 1)
            {
                modes.mode = 2;
                standardsManager.standardFile = standardsPanel.baseDir + "/" + standardsPanel.selectedNames[0] + "/" + standardsPanel.selectedNames[1] + "/" + newStandardInput.text + ".dat";
                menuManager.menuOn = false;
                standardsPanel.selectedNames[standardsPanel.selectedNames.Length - 1] = newStandardInput.text;
                newStandardInput.text = "";
            }
            else
            {
                ModalPanel.Instance().Choice("Enter name", "Please enter a valid name for the new technical standard", null);
            }
        }
    }

    /// <summary>
    /// Exact, case-sensitive match; an empty input can match only an empty stored password, which
    /// OnEnable has already replaced with the default.
    /// </summary>
    bool checkPassword(string passwordIn)
    {
        if(password == passwordIn)
        {
            return true;
        }

        return false;
    }

    public void passwordSubmit()
    {
        if (checkPassword(passwordInput.text))
        {
            authenticated = true;
            passwordPanel.SetActive(false);
            mainAdminPanel.SetActive(true);
            standardsPanel.gameObject.SetActive(true);
        }
        else
        {
            ModalPanel.Instance().Choice("Incorrect password", "Incorrect password", null);
            passwordInput.text = "";
            authenticated = false;
        }

        
    }

    public void changePasswordButton()
    {
        changePasswordPanel.SetActive(true);
        mainAdminPanel.SetActive(false);
        standardsPanel.gameObject.SetActive(false);
    }

    public void changePasswordSubmit()
    {
        if (checkPassword(currentPasswordInput.text))
        {
            // Length > 4 means at least 5 characters, as the message says.
            if(newPasswordInput.text.Length > 4)
            {
                password = newPasswordInput.text;

                // saveFile stores the password encrypted and, when the configured data folder
                // exists, also writes it to the remote config in that folder.
                quavoroCfgFile.Instance().password = password;
                quavoroCfgFile.Instance().saveFile();

                mainAdminPanel.SetActive(true);
                changePasswordPanel.SetActive(false);
                standardsPanel.gameObject.SetActive(true);

                newPasswordInput.text = "";
                currentPasswordInput.text = "";
            }
            else
            {
                newPasswordInput.text = "";
                ModalPanel.Instance().Choice("Too short", "Please enter a password at least 5 characters long", null);
            }
            
        }
        else
        {
            ModalPanel.Instance().Choice("Incorrect password", "Incorrect current password", null);
            currentPasswordInput.text = "";
        }


    }

    public void changePasswordCancel()
    {
        changePasswordPanel.SetActive(false);
        mainAdminPanel.SetActive(true);
        standardsPanel.gameObject.SetActive(true);
        newPanel.SetActive(false);
    }

    /// <summary>
    /// Re-reads the config so the field shows the stored folder; quavoroCfgFile only sets dataDir
    /// when that folder exists at read time.
    /// </summary>
    public void dataPathButton()
    {
        quavoroCfgFile.Instance().readFile();

        pathInput.text = quavoroCfgFile.Instance().dataDir;

        dataPathPanel.SetActive(true);
        mainAdminPanel.SetActive(false);
        standardsPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the folder picker at the typed path, or at Application.dataPath when that path does
    /// not exist; the chosen folder overwrites the field.
    /// </summary>
    public void dataPathBrowser()
    {
        string fullPath = pathInput.text;

        if (!Directory.Exists(pathInput.text))
        {
            fullPath = Application.dataPath;
        }

        if (!Directory.Exists(pathInput.text))
        {
            fullPath = Application.dataPath;
        }

        string selectedFolder = Crosstales.FB.FileBrowser.OpenSingleFolder("Select Directory", fullPath);

        pathInput.text = selectedFolder;
    }

    void pathBrowserSave(string[] files)
    {
        pathInput.text = files[0];
    }

    /// <summary>
    /// An empty path is accepted without a warning, while a path that does not exist needs the user
    /// to confirm before it is saved.
    /// </summary>
    public void changeDataPath()
    {
        if (Directory.Exists(pathInput.text) || pathInput.text.Length == 0)
        {
            confirmDataPath();
        }
        else
        {
            ModalPanel.Instance().Choice("Warning", "Selected path does not exists, continue anyway?", confirmDataPath, null);
        }
    }

    void confirmDataPath()
    {
        // saveFileActions writes standardsManager.customDir as the folder line, so customDir has
        // to be set before saveFile is called.
        quavoroCfgFile.Instance().dataDir = pathInput.text;
        standardsManager.Instance().customDir = pathInput.text;

        quavoroCfgFile.Instance().saveFile();

        //go back to main admin panel
        changeDataPathCancel();
    }

    public void changeDataPathCancel()
    {
        dataPathPanel.SetActive(false);
        mainAdminPanel.SetActive(true);
        standardsPanel.gameObject.SetActive(true);
        newPanel.SetActive(false);
    }

    /// <summary>
    /// Sets authenticated before the panel is enabled again, so OnEnable skips the password prompt.
    /// </summary>
    public void returnToAdmin()
    {
        menuManager.menuOn = true;
        authenticated = true;
        mainAdminPanel.SetActive(true);

    }


    /// <summary>
    /// True when every selected name except the last has at least 2 characters; the last entry is
    /// never checked. For example ["AB", "C", "x"] fails because "C" is too short.
    /// </summary>
    public bool checkSelectedFolders()
    {
        bool check = true;

        for (int i = 0; i < standardsPanel.selectedNames.Length - 1; i++)
        {
            if (standardsPanel.selectedNames[i].Length < 2)
            {
                check = false;
            }
        }

        return check;
    }

  
}
