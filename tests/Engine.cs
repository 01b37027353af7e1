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
        dataDir = Path.Combine(Path.GetTempPath(), "quavoro-tests", Guid.NewGuid().ToString("N"), "Data");
        Directory.CreateDirectory(dataDir);
        Application.dataPath = dataDir;
    }

    protected static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) EngineHost.Frame(dt); }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(Path.GetDirectoryName(dataDir), true); } catch (IOException) { }
    }
}
