/*
 * Static file-system helpers: count or index the files in a folder, reduce a path to its folder,
 * and find the user's documents folder. They need no instance of the component.
 */
using System.IO;
using UnityEngine;

public class directoryInfo : MonoBehaviour
{
    public static long fileCount(string path)
    {
        try
        {
            // Counts only the files directly inside the folder, not subfolders. Any error, such as
            // a missing folder, is logged and reported as 0.
            return new DirectoryInfo(path).GetFiles().Length;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            return 0;
        }
        
    }

    public static string fileFromIndex(string path, int index)
    {
        // The index follows the order GetFiles returns. An index out of range, or a missing
        // folder, throws.
        return new DirectoryInfo(path).GetFiles()[index].ToString();
    }

    public static string removeFileFromPath(string path)
    {
        string outPath = "";

        // The path must exist, because its attributes are read to tell a folder from a file.
        FileAttributes attr = File.GetAttributes(path);

        if((attr & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)
        {
            outPath = path;
        }
        else
        {
            outPath = System.IO.Path.GetDirectoryName(path);
        }

        return outPath;
    }

    public static string myDocuments()
    {
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // On macOS "/Documents" is added to the returned folder; other platforms use the
            // folder as returned.
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Documents";
        }
        else
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        }
    }
}
