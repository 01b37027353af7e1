/*
 * Browses CT slice data arranged as sets and groups. Each ctDataParent component is a set holding
 * a list of ctDataSet groups, and the sets and groups are shown in two scroll lists. Update
 * compares the scroll selections with the previously handled ones. A set change rebuilds the group
 * list and selects its first group. A group change fills the range fields and redraws the
 * scanogram. Both the sliders and the scanogram image are then placed for the current group. New
 * sets are added as components and given a first group, whose textures loadImageFolder fills in.
 * The redraw waits until loading ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ctDataManagerGroups : MonoBehaviour
{
    public loadImageFolder loadFolder;
    public GameObject dataSetParent;
    public ctDataParent[] dataSetParents;
    public scrollList dataSetScroll;
    public scrollList dataGroupScroll;
    public InputField startPos;
    public InputField endPos;

    public GameObject newSetPopup;
    public InputField newSetInput;

    public List<Texture2D> texturesTemp;

    public int selectedSlice;

    [HideInInspector]
    public int selectedSet;

    [HideInInspector]
    public int selectedGroup;

    private int previousSelectedSet;
    private int previousSelectedGroup;

    public Transform startSlider;
    public Transform endSlider;
    public Transform patientImage;

    public Texture2D scanoGram;
    public RawImage scanoGramImage;

    [HideInInspector]
    public ctDataSet currentGroup;

    [HideInInspector]
    public bool importing;
    public bool updateImage;

    // Start is called before the first frame update
    void Start()
    {
        // This array is a snapshot. Components added later appear only after updateSetScroll
        // rebuilds it.
        dataSetParents = dataSetParent.GetComponents<ctDataParent>();

        selectedSet = dataSetScroll.selectedRow;
        selectedGroup = dataGroupScroll.selectedRow;

        previousSelectedSet = selectedSet;
        previousSelectedGroup = selectedGroup;

        // Starts in the importing state so the scanogram is drawn once any load in progress has
        // finished.
        importing = true;
        newSetPopup.SetActive(false);
        updateGroupScroll();
    }

    public void updateOverallImage()
    {
        UnityEngine.Debug.Log("going");
        if (scanoGram == null)
        {
            scanoGram = new Texture2D(16, 16);
        }

        // Nothing to draw until a group is selected. "is not null", as a group made with new
        // (newDataGroup) has no engine object behind it and so equals null.
        if (currentGroup is not null)
        {
            ctImageFunctions.createScanogram(currentGroup.sliceTextures, scanoGram, false);
        }

        scanoGramImage.texture = scanoGram;
    }

    // Update is called once per frame
    void Update()
    {
        // Space forces a scanogram redraw.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            updateOverallImage();
        }
        // These comparisons use the values read from the scrolls on the previous frame. A click is
        // therefore handled on the frame after it is noticed. A set change also runs the group
        // handler, because it resets the group row.
        if (selectedSet != previousSelectedSet)
        {
            selectionChange();
            groupSelectionChange();
        }
        if (selectedGroup != previousSelectedGroup)
        {
            groupSelectionChange();
        }
        
        if (updateImage)
        {
            updateOverallImage();
            updateImage = false;
        }
        // When a load ends, updateImage is raised here and the redraw happens on the next frame.
        if (importing && !loadFolder.loadingFolder)
        {
            importing = false;
            updateImage = true;
        }

        // Fresh selections are read after the change checks. On a frame where the set has just
        // changed, the check below fails and the sliders stay hidden until the change is handled.
        selectedSet = dataSetScroll.selectedRow;
        selectedGroup = dataGroupScroll.selectedRow;

        if (selectedGroup > -1 && selectedSet == previousSelectedSet)
        {
            // Read once a set change has been handled: until then the group row still counts the
            // old set's groups.
            currentGroup = dataSetParents[selectedSet].dataSets[selectedGroup];
            startSlider.gameObject.SetActive(true);
            endSlider.gameObject.SetActive(true);
            // Sliders sit at half the patient image's width and drop by its height times the
            // group's range fraction. For example, a height of 600 with startPos 0.2 gives -120.
            startSlider.localPosition = new Vector3(patientImage.GetComponent<RectTransform>().sizeDelta.x * 0.5f, -patientImage.GetComponent<RectTransform>().sizeDelta.y * currentGroup.startPos, 0);
            endSlider.localPosition = new Vector3(patientImage.GetComponent<RectTransform>().sizeDelta.x * 0.5f, -patientImage.GetComponent<RectTransform>().sizeDelta.y * currentGroup.endPos, 0);
            scanoGramImage.transform.position = startSlider.position;
            scanoGramImage.GetComponent<RectTransform>().sizeDelta = new Vector2(scanoGramImage.GetComponent<RectTransform>().sizeDelta.x, Mathf.Abs(startSlider.position.y - endSlider.position.y));
            // When the start slider is below the end slider, the scanogram is flipped vertically
            // so it still spans the gap.
            if (startSlider.position.y - endSlider.position.y < 0)
            {
                scanoGramImage.transform.localScale = new Vector3(1, -1, 1);
            } else
            {
                scanoGramImage.transform.localScale = new Vector3(1, 1, 1);
            }
            if (scanoGram == null)
            {
                scanoGramImage.enabled = false;
            }
            else
            {
                scanoGramImage.enabled = true;
            }
        } else
        {
            startSlider.gameObject.SetActive(false);
            endSlider.gameObject.SetActive(false);
        }
    }

    public void selectionChange()
    {
        // Recorded first, so that Update does not handle the same change again.
        previousSelectedSet = selectedSet;
        // updateGroupScroll then sets the row to 0 or -1 depending on whether the set has groups,
        // and selectedGroup takes that result.
        dataGroupScroll.selectedRow = 0;
        updateGroupScroll();
        selectedGroup = dataGroupScroll.selectedRow;
    }

    public void groupSelectionChange()
    {
        // Recorded before use, so a group change is handled only once.
        previousSelectedGroup = selectedGroup;
        // Fields show the range fraction as a percentage with one decimal place. For example, 0.25
        // is shown as "25.0". With no group selected (-1) they keep their text.
        if (selectedGroup > -1)
        {
            startPos.text = (dataSetParents[selectedSet].dataSets[selectedGroup].startPos *100).ToString("F1");
            endPos.text = (dataSetParents[selectedSet].dataSets[selectedGroup].endPos *100).ToString("F1");
        }
        updateOverallImage();
    }

    public void newDataSet()
    {
        // The popup stays open until newSetConfirm or newSetCancel closes it.
        newSetPopup.SetActive(true);
    }

    public void newSetConfirm()
    {
        newSetPopup.SetActive(false);
        // The new set is added as another component on dataSetParent, starting with an empty group
        // list and the name typed in the popup.
        ctDataParent newOb = dataSetParent.AddComponent<ctDataParent>();
        newOb.dataSets = new List<ctDataSet>();
        newOb.dataName = newSetInput.text;
        newSetInput.text = "";
        // Selects the row just after the existing sets. Since previousSelectedSet still holds the
        // old row, the next Update treats this as a set change.
        selectedSet = dataSetParents.Length;
        dataSetScroll.selectedRow = dataSetParents.Length;
        updateSetScroll();
        newDataGroup();
    }

    public void newSetCancel()
    {
        newSetPopup.SetActive(false);
    }

    public void removeDataSet()
    {

    }

    public void newDataGroup()
    {
        texturesTemp = new List<Texture2D>();
        // A group is added only while a set row is selected.
        if (dataSetScroll.selectedRow > -1)
        {
            string path = ("E:/work/Unity/October_14_QuavoRo/Unity Project/test Data/CT/test small");
            dataSetParents[dataSetScroll.selectedRow].dataSets.Add(new ctDataSet());
            loadFolder.loadFolder(path, texturesTemp, true);
            // The list is assigned by reference; each new group gets a new texturesTemp, so
            // earlier groups keep their textures.
            dataSetParents[dataSetScroll.selectedRow].dataSets[dataSetParents[dataSetScroll.selectedRow].dataSets.Count - 1].sliceTextures = texturesTemp;

            updateGroupScroll();
            // Selects the newly added group, which is last in the list.
            dataGroupScroll.selectedRow = dataSetParents[dataSetScroll.selectedRow].dataSets.Count - 1;
            dataSetScroll.refreshScroll();
            // The scanogram is redrawn once loadFolder finishes filling texturesTemp.
            importing = true;
        }        
    }

    public void removeDataGroup()
    {

    }

    public void updateGroupScroll()
    {
        // Rebuilds the group rows as "Group 1" to "Group n". The row is left at -1 when no set is
        // selected or the set has no groups, and is the first row otherwise.
        dataGroupScroll.itemsList.Clear();
        dataGroupScroll.selectedRow = -1;
        if (selectedSet > -1)
        {
            for (int i = 0; i < dataSetParents[selectedSet].dataSets.Count; i++)
            {
                item newItem = new item("Group " + (i + 1));
                dataGroupScroll.itemsList.Add(newItem);
            }
            if (dataSetParents[selectedSet].dataSets.Count > 0)
            {
                dataGroupScroll.selectedRow = 0;
            }            
        }
        dataGroupScroll.refreshScroll();
    }

    public void updateSetScroll()
    {
        // Rebuilds the set array from ctDataParent components on this object and its children, so
        // newly added sets appear. They are listed by dataName.
        dataSetParents = GetComponentsInChildren<ctDataParent>();
        dataSetScroll.itemsList.Clear();
        foreach (ctDataParent dSet in dataSetParents)
        {
            item newItem = new item(dSet.dataName);
            dataSetScroll.itemsList.Add(newItem);
        }
        dataSetScroll.refreshScroll();
    }
    
}
