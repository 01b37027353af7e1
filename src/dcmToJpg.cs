/*
 * Converts a folder of DICOM files by running the ImageConvert.bat batch file from a tool folder,
 * writing into a temporary cache folder. Start must run first: it sets the tool folder and creates
 * the temp folder under Application.temporaryCachePath. convertDcm blocks until the batch process
 * exits and logs any exception. clearDcmTemp deletes the files left in the temp folder.
 */
using UnityEngine;
using System.IO;
using System;
using SFB;


public class dcmToJpg : MonoBehaviour {

    public string tempFolderName = "tempctdata";
    
    private string fileFolder;

    [HideInInspector]
    public string tempFolder;

    void Update ()
    {
    }

	// Use this for initialization
	void Start () 
    {
        // In the editor the tools come from a fixed project path. In builds they come from a dicom
        // folder beside the data folder.
        if(Application.isEditor)
        {
            fileFolder = "E:/work/Unity/October_14_QuavoRo/Unity Project/tools/dicom";
        }
        else
        {
            fileFolder = Application.dataPath + "/../dicom";
        }
        tempFolder = Path.GetFullPath(Path.Combine(Application.temporaryCachePath, tempFolderName));
        if (!Directory.Exists(tempFolder))
        {
            Directory.CreateDirectory(tempFolder);
        }

    }
    
    public void convertDcm(string folder)
    {
        string directory = directoryInfo.removeFileFromPath(folder);
        try
        {
            string relFilePath = "ImageConvert.bat";
            using System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = Path.Combine(fileFolder,relFilePath);
            // Passes three arguments: the quoted source directory, the quoted temp folder, and 1.
            proc.StartInfo.Arguments = "\"" + directory  + "\" "+ "\"" + tempFolder + "\" 1";
            proc.EnableRaisingEvents=true;
            
            proc.Start();
            // Blocks the caller until the batch file finishes, so the conversion runs within a
            // single call.
            proc.WaitForExit();
            int ExitCode = proc.ExitCode;
        }
        catch(Exception e)
        {
            Debug.LogError(e);
        }

    }

    public void clearDcmTemp()
    {
        // Only files directly in the temp folder are deleted; subfolders and their contents stay.
        string[] files = Directory.GetFiles(tempFolder);
        for (int i = 0; i < files.Length; i++)
        {
            File.Delete(files[i]);
        }
    }
}
