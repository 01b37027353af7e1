using UnityEngine;
using Xunit;

public class XRayConsoleTests : EngineTest
{
    [Fact]
    public void ClickStepsByOneAndHoldMovesAfterHalfASecond()
    {
        GameObject console = new GameObject("console");
        xRaySettings settings = console.AddComponent<xRaySettings>();
        xRayControls controls = console.AddComponent<xRayControls>();
        controls.xRay = settings;
        settings.kvp = 119; settings.mas = 1;
        Frames(1);
        controls.kvpAdd(1); controls.kvpAdd(1); controls.masAdd(-1);
        Assert.Equal(120f, settings.kvp);
        Assert.Equal(1f, settings.mas);

        settings.kvp = 60;
        Host.Execute("press", screen);
        const float dt = 0.125f;
        for (int i = 0; i < 3; i++) { EngineHost.Frame(dt); controls.kvpHold(1); }
        Assert.Equal(60f, settings.kvp);
        for (int i = 0; i < 9; i++) { EngineHost.Frame(dt); controls.kvpHold(1); }
        Assert.Equal(69f, settings.kvp, 3);
        Host.Execute("keydown shift", screen);
        for (int i = 0; i < 8; i++) { EngineHost.Frame(dt); controls.kvpHold(1); }
        Assert.Equal(109f, settings.kvp, 3);
        for (int i = 0; i < 8; i++) { EngineHost.Frame(dt); controls.kvpHold(1); }
        Assert.Equal(120f, settings.kvp);

        Host.Execute("release", screen);
        controls.masAdd(1);
        Assert.Equal(2f, settings.mas);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
