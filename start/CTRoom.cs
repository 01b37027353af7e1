// Build index 2, the CT room: built in code as its absent scene would hold it.
using UnityEngine;

public static partial class Scenes
{
    static void CTRoom()
    {
    }
}
