/*
 * Clears Unity's stored resolution settings through the assigned resolution manager on quit. It
 * also checks the command line for an exclusive-mode flag.
 */
using UnityEngine;

public class fullscreenMode : MonoBehaviour
{
    string arg = "-exclusiveMode";

    public Quavoro.Rendering.ResolutionManager resC;

    private void OnApplicationQuit()
    {
        // resC must be assigned, or this call throws at quit.
        resC.ClearUnityResPrefs();
    }

    bool check()
    {
        bool temp = false;

        string[] args = System.Environment.GetCommandLineArgs();
        if (args != null)
        {
            if (args.Length > 1)
            {
                // Starts at 1 because the first argument is the program itself. Matching is exact
                // and case-sensitive, and any match sets the result.
                for (int i = 1; i < args.Length; i++)
                {
                    if (args[i] == arg)
                    {
                        temp = true;
                    }
                }
            }
        }

        return temp;
    }
}
