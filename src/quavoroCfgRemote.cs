/*
 * Config file in the shared data folder that holds only the encrypted admin password, read into
 * and written from quavoroCfgFile. Awake is overridden with an empty body, so the base cfgFile
 * setup does not run; quavoroCfgFile sets fileName and useExeDir before each read or save.
 */
using UnityEngine;
using System.Collections.Generic;

public class quavoroCfgRemote : cfgFile
{
    static quavoroCfgRemote CFG;

    public override void Awake()
    {

    }

    public override void readFileActions()
    {
        quavoroCfgFile.Instance().password = encryptor.decrypt(cfgLines[0]);
      
    }

    public override void saveFileActions()
    {
        cfgLines = new List<string>();

        cfgLines.Add(encryptor.encrypt(quavoroCfgFile.Instance().password));
    }

    public static quavoroCfgRemote Instance()
    {
        if (!CFG)
        {
            CFG = FindObjectOfType(typeof(quavoroCfgRemote)) as quavoroCfgRemote;
            if (!CFG)
            {
                Debug.Log("No quavoroCfgRemote script found");
            }
        }
        return CFG;
    }
}
