// The program: registers the scenes of the build, loads build index 0 and runs the host loop
// over standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        Crosstales.FB.FileBrowser.Input = Console.In;
        SceneManager.LoadScene(0);
        EngineHost.Frame(Host.Step);
        Host.Run(Console.In, Console.Out);
        return 0;
    }
}
