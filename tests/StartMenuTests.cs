/*
 * Checks the start menu scene, build index 0, through the engine host with no module licence. The
 * constructor registers the scenes, so Open can load scene 0 and run two frames before each test
 * inspects texts, hidden buttons, refused clicks, quitting, DPI scaling and the frame cap. One
 * test starts the program as a separate dotnet process with -Debug and reads what it prints.
 */
using System.Diagnostics;
using System.IO;
using Quavoro.Logging;
using Quavoro.Rendering;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartMenuTests : EngineTest
{
    public StartMenuTests()
    {
        Scenes.Register();
    }

    void Open()
    {
        SceneManager.LoadScene(0);
        Frames(2);
    }

    [Fact]
    public void S1_MenuShowsEditionAndNoModuleUnlicensed()
    {
        Open();
        Assert.Equal("Institution Edition", TextAt("Canvas/Menu/LicenseText"));
        foreach (string b in new[] { "XRay", "CT", "CArm", "Deactivate" })
            Assert.False(Host.Find("Canvas/Menu/" + b).activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void S2_AboutPanelShowsLicenceAndYear()
    {
        Open();
        Host.Execute("click Canvas/Menu/About", screen);
        Assert.Equal("Version: \n\nLicense Type: Institution Edition\nLicence ID: ", TextAt("Canvas/About/Licence"));
        Assert.Contains("Copyright " + System.DateTime.Now.Year, screen.ToString());
    }

    [Fact]
    public void S3_HiddenModuleButtonRefusesTheClick()
    {
        Open();
        Host.Execute("click Canvas/Menu/XRay", screen);
        Assert.Contains("refused: Canvas/Menu/XRay", screen.ToString());
        // The refused click must leave the menu scene active.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void S4_EscapeQuitsAndClearsPrefs()
    {
        Open();
        PlayerPrefs.SetString("Screenmanager Resolution Width", "800");
        // Escape makes Execute return false, and the host records a quit request.
        Assert.False(Host.Execute("key escape", screen));
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal("", PlayerPrefs.GetString("Screenmanager Resolution Width"));
    }

    [Fact]
    public void S5_DisplayDpiScalesTheUIAndAltEnterRefitsTheWindow()
    {
        // The overlay canvas is built before the scene loads and kept across loads. Its tag
        // exempts it from DPI scaling, so it stays at 1 while the menu canvas gets 144 / 96 = 1.5.
        CanvasScaler overlay = Build.Canvas("Overlay").GetComponent<CanvasScaler>();
        overlay.tag = "IgnoreDPIScaleCanvas";
        Object.DontDestroyOnLoad(overlay);
        Open();
        Host.Execute("window 1920 1080 144", screen);
        Assert.Equal(1.5f, Host.Find("Canvas").GetComponent<CanvasScaler>().scaleFactor, 3);
        Assert.Equal(1f, overlay.scaleFactor);

        // a window on a smaller display: back to full screen it takes the display's size
        Host.Execute("key alt+enter", screen);
        // The first Alt+Enter leaves full screen. The display then shrinks to 1280x720 at 96 dpi,
        // so the second Alt+Enter fits the window to it with UI scale 96 / 96 = 1.
        Host.Execute("window 1280 720 96", screen);
        Host.Execute("key alt+enter", screen);
        Assert.Contains("[window]: 1280x720 MaximizedWindow on a 1280x720 display at 96 dpi, UI scale 1", screen.ToString());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void S6_DebugOptionShowsTheLogBox()
    {
        Open();
        Log.Instance.LogText("hidden");
        // Without -Debug, the log box stays hidden even after a line is logged.
        Assert.False(Host.Find("Canvas/LogBox").activeSelf);

        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Scenes).Assembly.Location + "\" -Debug")
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        // HOME is the parent of the test's data folder, which Dispose deletes afterwards.
        start.Environment["HOME"] = Path.GetDirectoryName(dataDir);
        using (Process p = Process.Start(start))
        {
            // Quit is written before reading, so the child ends and ReadToEnd returns when its
            // output closes.
            p.StandardInput.WriteLine("quit");
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Contains("Canvas/LogBox/Text:", output);
        }
    }

    [Fact]
    public void S7_FrameRateCappedAtMaxFrames()
    {
        Open();
        Assert.Equal(Host.Find("limitFrameRate").GetComponent<limitFrameRate>().maxFrames, Application.targetFrameRate);
    }
}
