/*
 * Manages one user-loaded CT data set. newDataSet opens a file browser at the last folder used,
 * and importNewSet frees the old slice textures and starts loadImageFolder filling
 * loadedSet.sliceTextures. Update waits for the load to finish, then builds the scanogram and
 * records the slice count. Every frame it places the start and end sliders and the scanogram along
 * the patient image from the set's fractional range. It also keeps the width slider, its label and
 * the topogram toggle matched to the set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ctDataManager : MonoBehaviour
{
    public ctDataSet defaultSet;
    public ctDataSet loadedSet;
    [HideInInspector]
    public int selectedSet;
    [HideInInspector]
    public ctDataSet currentSet;

    [HideInInspector]
    private bool importing;
    private bool updateImage;

    [HideInInspector]
    public Texture2D scanoGram;
    public loadImageFolder loadFolder;

    public RawImage scanoGramImage;
    public Transform patientImage;
    public Transform startSlider;
    public Transform endSlider;
    private RectTransform scanogramRect;
    private RectTransform patientImageRect;

    public dcmToJpg dcmConverter;

    [Header("ui stuff")]
    public GameObject optionsPanel;
    public Slider widthSlider;
    public Text widthText;
    public Toggle topoToggle;

    public float numToLoad = 0;

    /// <summary>
    /// Cached result of the scene lookup done in Instance().
    /// </summary>
    private static ctDataManager CTDataManager;

    // Start is called before the first frame update
    void Start()
    {
        patientImageRect = patientImage.GetComponent<RectTransform>();
        scanogramRect = scanoGramImage.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // importing is raised only after a load has started. The scanogram and slice count are
        // taken once loadFolder reports it is no longer loading.
        if (importing && !loadFolder.loadingFolder)
        {
            updateOverallImage();
            loadedSet.numSlices = loadedSet.sliceTextures.Count;
            importing = false;
        }
        if (loadedSet.sliceTextures.Count > 0)
        {
            scanoGramImage.gameObject.SetActive(true);
            startSlider.gameObject.SetActive(true);
            endSlider.gameObject.SetActive(true);
            optionsPanel.SetActive(true);

            // Sliders sit at half the patient image's width and drop by its height times the range
            // fraction. For example, a height of 600 with startPos 0.2 and endPos 1 gives y values
            // of -120 and -600.
            startSlider.localPosition = new Vector3(patientImage.GetComponent<RectTransform>().sizeDelta.x * 0.5f, -patientImage.GetComponent<RectTransform>().sizeDelta.y * loadedSet.startPos, 0);
            endSlider.localPosition = new Vector3(patientImage.GetComponent<RectTransform>().sizeDelta.x * 0.5f, -patientImage.GetComponent<RectTransform>().sizeDelta.y * loadedSet.endPos, 0);
            scanoGramImage.transform.position = startSlider.position;
            // The scanogram starts at the start slider and spans the gap between the sliders, 480
            // in that example.
            scanoGramImage.GetComponent<RectTransform>().sizeDelta = new Vector2(scanoGramImage.GetComponent<RectTransform>().sizeDelta.x, Mathf.Abs(startSlider.position.y - endSlider.position.y));
            // When the start slider sits below the end slider, the image is flipped vertically so
            // that it still covers the gap.
            if (startSlider.position.y - endSlider.position.y < 0)
            {
                scanoGramImage.transform.localScale = new Vector3(1, -1, 1);
            }
            else
            {
                scanoGramImage.transform.localScale = new Vector3(1, 1, 1);
            }

            
        }
        else
        {
            scanoGramImage.gameObject.SetActive(false);
            startSlider.gameObject.SetActive(false);
            endSlider.gameObject.SetActive(false);
            optionsPanel.SetActive(false);
        }
        // For example, a widthMulti of 0.75 is shown as "75%".
        widthText.text = Mathf.RoundToInt(loadedSet.widthMulti * 100) + "%";
        // UI values are written only when they differ, so the controls follow changes made
        // elsewhere, such as the defaults restored by removeDataSet.
        if (widthSlider.value != loadedSet.widthMulti)
        {
            widthSlider.value = loadedSet.widthMulti;
        }
        if (topoToggle.isOn != loadedSet.useInTopo)
        {
            topoToggle.isOn = loadedSet.useInTopo;
        }
        // The scanogram's width is the patient image width scaled by widthMulti. Its height stays
        // as set above.
        scanogramRect.sizeDelta = new Vector2(patientImageRect.sizeDelta.x * loadedSet.widthMulti, scanogramRect.sizeDelta.y);
    }

    private void OnEnable()
    {
        // Rebuilds the scanogram when the panel is re-enabled with slices already loaded.
        if (loadedSet.sliceTextures.Count > 0)
        {
            updateOverallImage();
        }
    }

    public void newDataSet()
    {
        // Strips a trailing "Assets" from the data path, giving the project folder as the fallback
        // start location.
        string path = System.Text.RegularExpressions.Regex.Replace(Application.dataPath,@"Assets\z","");

        string lastLocation = PlayerPrefs.GetString("lastCTlocation");
        string startingLocation = path;
        // The remembered folder is used only when it still exists on disk.
        if (System.IO.Directory.Exists(lastLocation))
        {
            startingLocation = lastLocation;
        }       

        Crosstales.FB.ExtensionFilter ctFilter = new Crosstales.FB.ExtensionFilter("Image file", new string[] { "dcm", "jpg", "png" });
        string openFilename = Crosstales.FB.FileBrowser.OpenSingleFile("Load data", startingLocation, new Crosstales.FB.ExtensionFilter[] { ctFilter });

        // Only a non-empty name that refers to an existing file is imported.
        if (openFilename.Length > 0 && System.IO.File.Exists(openFilename))
        {
            openButton(openFilename);
        }
    }

    public void removeDataSetButton()
    {
        // Removal runs only when the user confirms, through the removeDataSet callback. Declining
        // does nothing.
        ModalPanel.Instance().Choice("Confirm", "Are you sure you wish to remove any custom loaded CT data?", removeDataSet, null);
    }
    public void removeDataSet()
    {
        // Each texture is destroyed before the list is cleared, so the engine releases it rather
        // than leaving it orphaned.
        for (int i = 0; i < loadedSet.sliceTextures.Count; i++)
        {
            Destroy(loadedSet.sliceTextures[i]);
        }
        loadedSet.sliceTextures.Clear();
        // These resets match the field defaults declared in ctDataSet.
        loadedSet.startPos = 0;
        loadedSet.endPos = 1;
        loadedSet.widthMulti = 1;
        loadedSet.useInTopo = true;
        loadedSet.numSlices = 0;
    }

    private void openButton(string s)
    {
        importNewSet(s);

        // Set after the load has started, so that Update can finish the import once loading ends.
        importing = true;
    }

    private void importNewSet(string s)
    {
        removeDataSet();
        loadFolder.loadFolder(s, loadedSet.sliceTextures, true);
        string firstDirName = System.IO.Path.GetDirectoryName(s);
        // Stores the chosen file's folder so the next browser opens there.
        PlayerPrefs.SetString("lastCTlocation", firstDirName);
    }

    //Generate overall CT image
    public void updateOverallImage()
    {
        if (scanoGram == null)
        {
            // A small placeholder is created once and then reused for every rebuild.
            scanoGram = new Texture2D(16, 16);
        }

        ctImageFunctions.createScanogram(loadedSet.sliceTextures, scanoGram, false);

        scanoGramImage.texture = scanoGram;
    }

    public void setTopo(bool state)
    {
        loadedSet.useInTopo = state;
    }

    public void setWidth(float value)
    {
        loadedSet.widthMulti = value;
    }

    /// <summary>
    /// Finds the manager on first use and caches it. If none is in the scene, it logs an error and
    /// returns null.
    /// </summary>
    public static ctDataManager Instance()
    {
        if (!CTDataManager)
        {
            CTDataManager = FindObjectOfType(typeof(ctDataManager)) as ctDataManager;
            if (!CTDataManager)
                Debug.LogError("There needs to be one active ctDataManager script on a GameObject in your scene.");
        }

        return CTDataManager;
    }
}
