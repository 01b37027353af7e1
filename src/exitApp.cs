/*
 * Quits the application when closeApp is called or, if exitOnEscape is set, when Escape is
 * pressed. On quit it clears Unity's stored resolution settings through the resolution manager, if
 * one exists. A static lookup returns the first instance in the scene.
 */
using UnityEngine;
using Quavoro.Rendering;

public class exitApp : MonoBehaviour
{
    public bool exitOnEscape = false;
    static exitApp ea;

    public bool clearResolutionOnExit = true;

    private void Update()
    {
        // GetKeyDown is true only on the frame the key goes down.
        if(exitOnEscape && Input.GetKeyDown("escape"))
        {
            // Application.Quit is ignored in the editor, so this closes only built players.
            Application.Quit();
        }
    }

    public void closeApp()
    {
        quit();
    }

    void quit()
    {
        Application.Quit();
    }

    private void OnApplicationQuit()
    {
        if(clearResolutionOnExit && ResolutionManager.Instance)
        {
            ResolutionManager.Instance.ClearUnityResPrefs();
        }
    }

    /// <summary>
    /// Returns null, with no log, when no instance is in the scene.
    /// </summary>
    public static exitApp Instance()
    {
        if (!ea)
        {
            ea = FindObjectOfType(typeof(exitApp)) as exitApp;

        }

        return ea;
    }

}
