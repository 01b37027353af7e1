/// <summary>
/// Holds one static, writable string with the application's name, shared by all code.
/// </summary>
public static class Game
{
    public static string Name = "quavoro.VR";
}
