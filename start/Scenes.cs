// The scenes of the build, each built in code as the absent scene files would hold it.
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene(0, "Splash", StartMenu);
        SceneManager.AddScene(1, Rooms[0], XRayRoom);
        SceneManager.AddScene(2, Rooms[1], CTRoom);
        SceneManager.AddScene(3, Rooms[2], CArmRoom);
    }
}
