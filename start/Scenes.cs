// The scenes of the build, each built in code as the absent scene files would hold it.
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene(0, "Splash", StartMenu);
    }
}
