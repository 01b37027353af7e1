// Stand-in for Crosstales File Browser: prints the dialog's title and reads the chosen path from a host-set reader.
using System;
using System.IO;

namespace Crosstales.FB
{
    public struct ExtensionFilter
    {
        public ExtensionFilter(string filterName, params string[] filterExtensions) { }
    }

    public static class FileBrowser
    {
        public static TextReader Input = Console.In;

        public static string OpenSingleFile(string title, string directory, ExtensionFilter[] extensions) => Ask(title);

        public static string OpenSingleFolder(string title, string directory) => Ask(title);

        static string Ask(string title)
        {
            Console.Out.WriteLine($"[dialog] {title}");
            return Input.ReadLine()?.Trim() ?? "";
        }
    }
}
