using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class quavoroCfgFile : cfgFile
{
    public string password;
    public string dataDir;

    static quavoroCfgFile CFG;

    public override void Awake()
    {
        base.Awake();
    }

    public override void readFileActions()
    {
        // Lines of 3 characters or fewer are ignored, so the field keeps its earlier value.
        if (cfgLines.Count > 0 && cfgLines[0].Length > 3)
        {
            password = encryptor.decrypt(cfgLines[0]);
        }

        if (cfgLines.Count > 1 && cfgLines[1].Length > 3)
        {
            // The folder is checked and stored as written, so a network share keeps its leading
            // separators.
            if (System.IO.Directory.Exists(cfgLines[1]))
            {
                dataDir = cfgLines[1];
                quavoroCfgRemote.Instance().useExeDir = false;
                quavoroCfgRemote.Instance().fileName = dataDir + "/obbeNex.cfg";
                quavoroCfgRemote.Instance().readFile();
            }
        }
    }

    public override void saveFileActions()
    {
        cfgLines = new List<string>();

        cfgLines.Add(encryptor.encrypt(password));
        // The folder line comes from standardsManager.customDir, not dataDir, which is why
        // confirmDataPath sets both.
        cfgLines.Add(standardsManager.Instance().customDir);

        if (cfgLines.Count > 1 && cfgLines[1].Length > 3 && System.IO.Directory.Exists(cfgLines[1]))
        {
            // The remote copy is written only when the folder exists, into that folder.
            quavoroCfgRemote.Instance().useExeDir = false;
            quavoroCfgRemote.Instance().fileName = cfgLines[1] + "/obbeNex.cfg";
            quavoroCfgRemote.Instance().saveFile();
        }
    }

    public static quavoroCfgFile Instance()
    {
        if (!CFG)
        {
            CFG = FindObjectOfType(typeof(quavoroCfgFile)) as quavoroCfgFile;
            if (!CFG)
            {
                Debug.Log("No quavoroCfgFile script found");
            }
        }
        return CFG;
    }
}
