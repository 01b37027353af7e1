/*
 * Rebuilds the scroll list from the data-set object. On Awake and on each updateDataSets call, the
 * list is cleared, then one item per ctDataParent component on dataSets is added, named by its
 * dataName, in the order GetComponents returns.
 */
using UnityEngine;

public class populateDataSetsScroll : MonoBehaviour {

    public scrollList scroller;

    public GameObject dataSets;
	// Use this for initialization
	void Awake ()
    {
        updateDataSets();
	}

    public void updateDataSets()
    {
        ctDataParent[] ctFolders = dataSets.GetComponents<ctDataParent>();
        scroller.itemsList.Clear();
        foreach(ctDataParent folder in ctFolders)
        {
            item newItem = new item(folder.dataName);
            scroller.itemsList.Add(newItem);
        }
    }
}
