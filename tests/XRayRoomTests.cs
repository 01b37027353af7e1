using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class XRayRoomTests : EngineTest
{
    public XRayRoomTests()
    {
        Ship("Standards");
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frames(2);
        SceneManager.LoadScene(1);
        Frames(2);
    }

    [Fact]
    public void Loads()
    {
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
