// Build index 0: the start menu (module select, about panel, quit) and the managers that live
// across scenes.
using Quavoro.Language;
using Quavoro.Logging;
using Quavoro.Rendering;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Room scene names in build order. The module buttons below pass 0, 1 and 2 into
    /// modules.scenes, which is set to this array, so reordering it changes which room each button
    /// opens.
    /// </summary>
    public static readonly string[] Rooms = { "XRayRoom", "CTRoom", "CArmRoom" };

    /// <summary>
    /// The managers are added first, then the camera and event system, then the canvas. The menu
    /// and about panel are built on that canvas, and the log box is added last.
    /// </summary>
    static void StartMenu()
    {
        Build.Add<licenseManager>("licenseManager");
        Build.Add<LanguageManager>("LanguageManager");
        ResolutionManager resolution = Build.Add<ResolutionManager>("ResolutionManager");
        // fullscreenMode sits on the ResolutionManager's own object and is given that manager
        // through resC.
        resolution.gameObject.AddComponent<fullscreenMode>().resC = resolution;
        Build.Add<DPIScaleUI>("DPIScaleUI");
        Build.Add<limitFrameRate>("limitFrameRate");
        Build.Add<clearPrefsOnExit>("clearPrefsOnExit");
        Build.Camera("Main Camera", null, true);
        Build.EventSystem();

        Transform canvas = Build.Canvas("Canvas").transform;
        exitApp exit = Build.Add<exitApp>("App");
        exit.exitOnEscape = true;

        Transform menu = Build.UI("Menu", canvas).transform;
        moduleManager modules = menu.gameObject.AddComponent<moduleManager>();
        modules.scenes = Rooms;
        // Each lambda passes a fixed index into modules.scenes, so 0 opens Rooms[0] ("XRayRoom").
        modules.xrButton = Build.Button(menu, "XRay", () => modules.loadScene(0), "X-ray").gameObject;
        modules.ctButton = Build.Button(menu, "CT", () => modules.loadScene(1), "CT").gameObject;
        modules.caButton = Build.Button(menu, "CArm", () => modules.loadScene(2), "C-arm").gameObject;
        modules.deactivateButton = Build.Button(menu, "Deactivate", null, "Deactivate").gameObject;
        modules.licenseText = Build.Text(menu, "LicenseText");

        // The about panel is opened by the menu's About button and closed by its own Close button,
        // both through SetActive.
        GameObject about = Build.Panel(canvas, "About", false);
        aboutPanel aboutForm = about.AddComponent<aboutPanel>();
        aboutForm.versionText = Build.Text(about.transform, "Version");
        aboutForm.licenceText = Build.Text(about.transform, "Licence");
        aboutForm.copyrightText = Build.Text(about.transform, "Copyright");
        Build.Button(about.transform, "Close", () => about.SetActive(false), "Close");
        Build.Button(menu, "About", () => about.SetActive(true), "About");
        Build.Button(menu, "Quit", exit.closeApp, "Quit");

        LogBox(canvas);
    }

    // the debug log box (Log) on a canvas: the start menu's and every room's
    static void LogBox(Transform canvas)
    {
        // The Log component hangs under the given canvas, and its panel and text are made on that
        // same canvas.
        Log log = Build.Add<Log>("Log", canvas);
        log.logObject = Build.Panel(canvas, "LogBox");
        log.textbox = Build.Text(log.logObject.transform, "Text");
    }
}
