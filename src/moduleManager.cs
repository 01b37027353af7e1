using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Quavoro.Language;

public class moduleManager : MonoBehaviour
{

    //Variables are well defined for the current use cases, however, this class is
    //a part of the functionalities which may be developed upon further (license data, etc)


    public string[] scenes;

    //These buttons are shown depending upon the current license.
    public GameObject xrButton;
    public GameObject ctButton;
    public GameObject caButton;
    public GameObject deactivateButton;

    public Text licenseText; //Students can see what they are licensed for

    void Start()
    {
        // Standards are copied into Documents only for student licenses.
        if (licenseManager.Student)
            setupDocuments();
        SetText();
    }

    void SetText()
    {
        licenseText.text = "";
        string trialString = "Student Edition";
        string instString = "Institution Edition";
        string versionString = "Version";

        if (LanguageManager.Instance)
        {
            trialString = LanguageManager.Instance.GetTranslation(trialString);
            instString = LanguageManager.Instance.GetTranslation(instString);
            versionString = LanguageManager.Instance.GetTranslation(versionString);
        }

        // The version line is added only when the license carries a version string; the edition
        // name is always appended after it.
        if (licenseManager.Instance().license.ProductVersion.Length > 0)
        {
            licenseText.text = versionString + ": " + licenseManager.Instance().license.ProductVersion + "\n";
        }

        if (licenseManager.Student)
        {
            licenseText.text += trialString;
        }
        else
        {
            licenseText.text += instString;
        }
    }

    void OnEnable()
    {
        // OnEnable can run before Start, so LanguageManager.Instance must already exist at that
        // point, although SetText checks it for null.
        LanguageManager.Instance.OnLanguageChange += SetText;
    }

    void OnDisable()
    {
        LanguageManager.Instance.OnLanguageChange -= SetText;
    }

    /// <summary>
    /// Button visibility is recomputed every frame from the license flags, so a license change
    /// takes effect without reopening the menu.
    /// </summary>
    void Update()
    {
        xrButton.SetActive(licenseManager.XR);
        ctButton.SetActive(licenseManager.CT);
        caButton.SetActive(licenseManager.CA);
        deactivateButton.SetActive(licenseManager.Student);
    }

    /*
        Just a function to simply ensure that the premade standards shipped with the game
        will be copied to Document dir/QuavoroVR/Standards. If it doesn't exist it will create the folder.
    */

    public void setupDocuments()
    {
        // Outside macOS the shipped Standards folder sits next to the data folder; on macOS it
        // sits inside it.
        string sourcePath = Application.dataPath + "/../Standards";
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            sourcePath = Application.dataPath + "/Standards";

        string targetPath = directoryInfo.myDocuments();

        string combPath = System.IO.Path.Combine(targetPath, "QuavoroVR/Standards");
        // Backslashes are turned into forward slashes so the path is written the same way on every
        // platform.
        combPath = combPath.Replace("\\", "/");


        //pull over default standards as needed
			
		if(!UnityEngine.Application.isEditor)
       if (System.IO.Directory.Exists(sourcePath))
        {
            Copy(sourcePath, combPath);
        }
    }

    public static void Copy(string sourceDirectory, string targetDirectory)
    {
        DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
        DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

        CopyAll(diSource, diTarget);
    }

    public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
    {
        // CreateDirectory does nothing if the folder already exists, so repeated runs are fine.
        System.IO.Directory.CreateDirectory(target.FullName);

        // Copy each file into the new directory.
        foreach (FileInfo fi in source.GetFiles())
        {
            string newFileName = System.IO.Path.Combine(target.FullName, fi.Name);

            FileInfo newFileInfo = new FileInfo(newFileName);
            if (System.IO.File.Exists(newFileName))
            {
                // An existing file is overwritten only when the shipped copy is newer, so user
                // files with a later write time are kept.
                if (fi.LastWriteTime > newFileInfo.LastWriteTime)
                {
                    fi.CopyTo(System.IO.Path.Combine(target.FullName, fi.Name), true);
                }

            }
            else
            {
                fi.CopyTo(System.IO.Path.Combine(target.FullName, fi.Name), true);
            }

        }

        // Copy each subdirectory using recursion.
        foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
        {
            // CreateSubdirectory also succeeds when the folder exists, so the recursion merges
            // into an existing tree.
            DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
            CopyAll(diSourceSubDir, nextTargetSubDir);

        }
    }

    public void loadScene(int index)
    {
        // The index is not range checked; it must be within the scenes array.
        Application.LoadLevel(scenes[index]);
    }
}
