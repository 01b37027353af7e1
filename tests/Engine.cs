// Test helpers: a fresh engine per test, with its data folder in a temporary directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    protected readonly string dataDir;

    // the game's static values (modes.mode, menuManager.menuOn ...) as a fresh program has them
    static readonly Dictionary<FieldInfo, object> statics = typeof(modes).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
        .Where(f => !f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string)))
        .ToDictionary(f => f, f => f.GetValue(null));

    protected EngineTest()
    {
        EngineHost.Reset();
        foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
        dataDir = Path.Combine(Path.GetTempPath(), "quavoro-tests", Guid.NewGuid().ToString("N"), "Data");
        Directory.CreateDirectory(dataDir);
        Application.dataPath = dataDir;
    }

    // copies a folder the build ships beside the program (e.g. "Standards") beside the test's data folder
    protected void Ship(string folder)
    {
        string from = Path.Combine(AppContext.BaseDirectory, folder);
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(Path.GetDirectoryName(dataDir), folder, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to, true);
        }
    }

    protected static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) EngineHost.Frame(dt); }

    // what the host printed
    protected readonly StringWriter screen = new StringWriter();

    // runs host commands, none refused; returns what the screen printed for them
    protected string Run(params string[] commands)
    {
        int from = screen.GetStringBuilder().Length;
        foreach (string c in commands) Host.Execute(c, screen);
        string printed = screen.ToString().Substring(from);
        Assert.DoesNotContain("refused", printed);
        return printed;
    }

    // the start menu, then a room directly (behind the licence check), with the shipped standards
    protected void OpenRoom(int buildIndex)
    {
        Ship("Standards");
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frames(2);
        SceneManager.LoadScene(buildIndex);
        Frames(2);
    }

    // the tutorial started with the first standard of the shipped folder's third list
    protected void Tutorial()
    {
        Run("click Canvas/MenuGui/Main/Tutorial", "click Canvas/MenuGui/StandardsPanel/List3/Content/ListButton(Clone)", "wait 0.03");
        Run("click Canvas/MenuGui/Tutorial/Start", "wait 0.1");
    }

    // the admin menu (its button is hidden without an admin licence), logged in with the password;
    // returns what the screen printed
    protected string Admin(string password = "obbeNex")
    {
        One<menuManager>().adminMenuOn();
        Frames(1);
        return Run("type Canvas/MenuGui/Admin/Password/PasswordInput " + password, "click Canvas/MenuGui/Admin/Password/Submit");
    }

    // the room's first patient preset loaded with the positions form
    protected void FirstPreset()
    {
        Run("click Canvas/GameGui/Positions", "click Canvas/Positions/List/Content/ListButton(Clone)", "click Canvas/Positions/Load");
    }

    protected static T One<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static T Find<T>(string path) { return Host.Find(path).GetComponent<T>(); }
    protected static string TextAt(string path) { return Find<Text>(path).text; }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(Path.GetDirectoryName(dataDir), true); } catch (IOException) { }
    }
}
