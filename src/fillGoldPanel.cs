using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Each scroller i lists the entries of baseDir/selectedNames[0]/.../selectedNames[i-1]; the last
/// one lists .dat files, the others list subfolders.
/// </summary>
public class fillGoldPanel : MonoBehaviour
{


    /*
    This class fills the gold standard panel. Each scroller lists the folders of one level
    below the standards folder, the last scroller lists the .dat files of the selected folder.
    */

    public scrollList[] scrollers;
    public bool updateOnEnable = true;
    /// <summary>
    /// Last row index seen per scroller, compared each frame with the scroller's selectedRow to
    /// detect a new pick; -1 means nothing is selected.
    /// </summary>
    int[] selected;

    /*
    The selected Names help to fill in the goldstandard panel when we need to export a gold standard.
    Together they form the path of the chosen file below the standards folder.
    */

    public string[] selectedNames;
    public string baseDir;
    public string fileString;
    public bool valid;

    public void Awake()
    {
        // The path is read from the standards manager on every Awake, and OnEnable calls Awake
        // again, so a changed standards folder is picked up when the panel reopens.
        baseDir = standardsManager.Instance().standardsDir;  
        
        /*
            This method fills out each scroller with the appropriate directories and files based upon
            the current standards directory. Each scroller shows the choices of its level,
            depending on the selections of the scrollers above it.
        */

        selectedNames = new string[scrollers.Length];
        selected = new int[scrollers.Length];

        // Scrollers must be filled in order, because updateList(i) builds its path from the names
        // already chosen for scrollers 0 to i-1.
        for (int i = 0; i < scrollers.Length; i++)
        {
            updateList(i); //Looks through that level's directory, and lists them all on the scroller.
            if (scrollers[i].itemsList.Count > 0)
            {
                scrollers[i].selectedRow = 0;
                selected[i] = 0;
            }
            else
            {
                // An empty level gets row -1, so getUpdatedName leaves its name empty and never
                // indexes an empty list.
                scrollers[i].selectedRow = -1;
                selected[i] = -1;
            }

            getUpdatedName(i);
        }
    }

    public void OnEnable()
    {
        if (updateOnEnable)
        {
            // Rebuilds all lists and resets each level to its first entry before the last level is
            // cleared below.
            Awake();

            updateAllScrollers();//fills out the scroller parameter with the desired text
            
            //prevents the last selector from being automatically updated without player indication
            updateList(scrollers.Length - 1);
            // The last scroller is cleared only after being refilled, so a file is never
            // preselected; the user has to pick one before valid can become true.
            scrollers[scrollers.Length - 1].refreshScroll(); 
            scrollers[scrollers.Length - 1].selectedRow = -1;
            selected[scrollers.Length - 1] = -1;
            getUpdatedName(scrollers.Length - 1);
        }
    }

    private void updateAllScrollers() //simple, refreshed every time the FileUI is re-opened
    {
        for (int i = 0; i < scrollers.Length; i++)
        {
            updateList(i);
            getUpdatedName(i);    //keeps all strings of each scroller updated
            scrollers[i].refreshScroll();
        }
    }

    //Checks every frame to see if the player selected a new option on the scrollers; if so, generate a new file string
    private void Update() 
    {
        for (int i = 0; i < scrollers.Length; i++)
        {
            // A change at level i clears level i+1 and refills it from the new folder. Deeper
            // levels are then updated on later frames as the chain of -1 selections moves down.
            if (selected[i] != scrollers[i].selectedRow)
            {
                selected[i] = scrollers[i].selectedRow;
                getUpdatedName(i);
                if (i < scrollers.Length - 1)
                { //last scroller doesn't need input added

                    scrollers[i + 1].selectedRow = -1; //clears the selection of the next scroller
                    updateList(i + 1); //once the selected scroller finds a new selection, the next scroller is filled with the contents of the selected item.
                    getUpdatedName(i + 1);
                    scrollers[i + 1].refreshScroll();
                    scrollers[i + 1].selectedRow = -1;
                }
            }
        }
        // Example: with baseDir "S" and names "Knee", "Flexion", "case1", fileString becomes
        // "S/Knee/Flexion/case1", with no .dat extension.
        fileString = baseDir;
        valid = true;
        for (int i = 0; i < scrollers.Length; i++)
        {
            fileString = fileString + "/" + selectedNames[i];
            // Any name shorter than two characters, including an empty one, marks the path as
            // invalid.
            if (valid && selectedNames[i].Length < 2)
                valid = false; //the limiting factor of the button's availability, the user is unable to create a gold standard if a directory isn't selected
        }

    }

    private void getUpdatedName(int index)
    {
        if (scrollers[index].selectedRow > -1 && scrollers[index].itemsList.Count > 0) //if no directories/items are available the name stays empty
        {
            selectedNames[index] = scrollers[index].itemsList[scrollers[index].selectedRow].text;
        }
        else
        {
            selectedNames[index] = ""; //Basically empty here
        }
    }


    /*Updates the scroller at index i to the proper directories
     The contents depend on the selections of the scrollers before it
    */
    public void updateList(int i) 
    {
        // Lets Update call updateList(i + 1) without a bounds check.
        if (i >= scrollers.Length) //there is no scroller at this index
            return;

        scrollers[i].itemsList.Clear();

        string tempDir = baseDir; //sets dir to the standards folder

        /*
            When this is looped the directory will be continually adding selectedNames, so
            StandardDir/Option1/Option2/Option3, according to the options chosen on the scrollers above.
        */

        if (i > 0)  //only for sub-directories, as with baseDir, we do not need to add anything to it.
        {
            for (int j = 0; j < i; j++)
            {
                // Nothing chosen at a level above leaves no folder, so the list stays empty.
                if (selectedNames[j] == "")
                    return;
                tempDir = tempDir + "/" + selectedNames[j];
            }
        }

        // No existence check is made here; if a chosen folder is missing, GetDirectories throws.
        DirectoryInfo di = new DirectoryInfo(tempDir);

        //We are simply ordering the directories and/or files by their name to clean up the end user's options.
        DirectoryInfo[] listDirs =  di.GetDirectories().OrderBy(d => d.Name).ToArray();
        
        if (i < (scrollers.Length - 1))  //not the last scroller list
        {
            for (int j = 0; j < listDirs.Length; j++)
            {
                item newItem = new item(listDirs[j].Name); 
                scrollers[i].itemsList.Add(newItem); //adds another index to the max scroll

            }
        }
        else  //last scroller list
        {
            /*
            Only the .dat files are listed, ordered by file name
            */
            FileInfo[] listFiles = di.GetFiles("*.dat").OrderBy(f => f.Name).ToArray();
            for (int j = 0; j < listFiles.Length; j++)
            {
                // The extension is removed for display, so fileString names the file without
                // ".dat".
                item newItem = new item( Path.GetFileNameWithoutExtension(listFiles[j].Name));
                scrollers[i].itemsList.Add(newItem);
            }
        }

    }

}
