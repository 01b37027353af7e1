// Test helpers: a fresh engine per test, with its data folder in a temporary directory.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    protected readonly string dataDir;

    protected EngineTest()
    {
        EngineHost.Reset();
        // every test starts on the host's default screen (a test may change it)
        Screen.width = 1920; Screen.height = 1080; Screen.dpi = 96;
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

    public virtual void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(Path.GetDirectoryName(dataDir), true); } catch (IOException) { }
    }
}
