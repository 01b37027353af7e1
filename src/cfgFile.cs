/*
 * Reads a text config file into cfgLines on Awake and joins the list back into the file on save.
 * The virtual hooks readFileActions and saveFileActions let subclasses parse or fill cfgLines. The
 * path is either beside the data folder or the bare file name. If no file exists and
 * createIfNoFile is set, the current cfgLines are written to create one. A static lookup returns
 * the first instance found in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;


public class cfgFile : MonoBehaviour
{
    public string fileName = "default.cfg";
    public bool createIfNoFile = false;
    public bool useExeDir = true;
    public List<string> cfgLines;

    private static cfgFile CFG;

    public virtual void Awake()
    {
        readFile();
    }

    //#--------------Read File

    public void readFile()
    {
        getFilePath();

        if (File.Exists(getFilePath()))
        {
            StreamReader reader = File.OpenText(getFilePath());
            string text = reader.ReadToEnd();
            // Splits on '\n' only, so Windows line endings leave a trailing '\r' on each line. The
            // parse hook runs while the reader is still open.
            cfgLines = text.Split("\n"[0]).ToList();
            readFileActions();
            reader.Close();
        }
        else if (createIfNoFile)
        {
            saveFile();
        }
    }

    public virtual void readFileActions()
    {

    }

    public void saveFile()
    {
        // Nothing is written if the target folder is missing, because the folder is never created.
        if (Directory.Exists(Path.GetDirectoryName(getFilePath())))
        {
            // saveFileActions runs first, so a subclass can refresh cfgLines before they are
            // joined.
            saveFileActions();
            string fileString = string.Join("\n", cfgLines.ToArray());
            try
            {
                File.WriteAllText(getFilePath(), fileString);
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to write cfg file " + e);
            }
        }
    }

    public virtual void saveFileActions()
    {

    }

    public string getFilePath()
    {
        if (useExeDir)
        {
            // Adding "/../" to Application.dataPath points at the parent of the data folder.
            return Application.dataPath + "/../" + fileName;
        }
        else
        {
            return fileName;
        }
    }

    /// <summary>
    /// Caches the first cfgFile found and reuses it until that object is destroyed; it logs when
    /// none exists.
    /// </summary>
    public static cfgFile Instance()
    {
        if (!CFG)
        {
            CFG = FindObjectOfType(typeof (cfgFile)) as cfgFile;
            if (!CFG)
            {
                Debug.Log("No cfgFile script found");
            }
        }

        return CFG;
    }
}
