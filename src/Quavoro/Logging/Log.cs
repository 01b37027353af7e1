using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
namespace Quavoro.Logging
{
/// <summary>
/// Shows a debug text box only when the program was started with -Debug.
/// </summary>
public class Log : MonoBehaviour
{
    // A singleton class for easy identifying of important lines of code
    public Text textbox;
    public GameObject logObject;
    public bool DebugMode;
    static Log _log;
    void Start()
    {
        DebugMode = check();
        // Without -Debug the log object stays hidden and LogText does nothing.
        logObject.SetActive(DebugMode);
    }

    // Callback to update textbox
    public void LogText(string newtext)
    {
        if (!DebugMode)
            return;
        // Re-activates the log object in case something hid it.
        logObject.SetActive(true);
        textbox.text = newtext;
    }

        /// <summary>
        /// Check if the -Debug options was given at the command line.
        /// </summary>
        /// <returns><c>true</c> if the -Debug option was given; <c>false</c> otherwise.</returns>
        bool check()
        {
            bool result = false;
            string[] args = Environment.GetCommandLineArgs();

            if (args != null)
            {
                if (args.Length > 1) 
                {
                    // Starts at 1 because index 0 is the program path; the match is exact and
                    // case-sensitive.
                    for(int i = 1; i < args.Length; i++)
                    {
                        if(args[i] == "-Debug")
                        {
                            result = true;
                        }
                    }
                }

            }

            return result;
        }

    public static Log Instance{
        get{
            if (!_log)
                _log = FindObjectOfType<Log>();
            return _log;
        }
    }
}
}
