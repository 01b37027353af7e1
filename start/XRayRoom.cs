// Build index 1, the X-ray room: built in code as its absent scene would hold it.
using UnityEngine;

public static partial class Scenes
{
    static void XRayRoom()
    {
    }
}
