// Build index 3, the C-arm room: built in code as its absent scene would hold it.
using UnityEngine;

public static partial class Scenes
{
    static void CArmRoom()
    {
    }
}
