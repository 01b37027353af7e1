/*
 * Displays a stored CT standard, the inherited gold object cast to ctStandard, beside the user's
 * current settings. Each value is coloured correctColour where the user's setting matches and
 * wrongColour otherwise. goldOn swaps the monitor panel for this one, fills the texts, builds a
 * scanogram from the default slice set and lays one box per scan over it. goldOff swaps back and
 * destroys the boxes. Clicking a box sets selectedScan, which the per-scan texts and the box
 * highlighting read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class standardsUI: showGold
{
    public GameObject goldPanel;
    public GameObject monitorPanel;
    public GameObject scanBox;
    public Texture2D topoTex;
    public RawImage topoImage;
    public RectTransform topoBackground;
    public Dropdown instructionsDropDown;

    public Color correctColour = Color.green;
    public Color wrongColour = Color.red;

    /// <summary>
    /// Full width of the accepted window around the standard's correct duration, split evenly on
    /// each side, so 4 accepts within 2 either way.
    /// </summary>
    public float doseDurationTolerence=4;

    [Header("topo stuff")]
    public Text topoAngleText;
    public Text tableDirText;
    public Text tableDistText;
    /// <summary>
    /// One instantiated box per scan of the standard, parented to the topogram image; null until
    /// goldOn first builds them.
    /// </summary>
    GameObject[] scanBoxes;
    [Header("contrast stuff")]
    public Text doseHeadingText;
    public Text dosageText;
    public Text doseRateText;
    public Text doseDurationText;

    [Header("scan stuff")]
    public Text scanHeadingText;
    public Text sliceThicknessText;
    public Text sliceIntervalText;
    public Text kvpText;
    public Text maText;
    public Text doseModText;
    public Text scanDirText;
    public Text headToToeText;

    public Text instructionsText;
    public Text commentsText;
    ctSettings settings;
    ctSettingsManager manager;
    ctStandard standard;
    [HideInInspector]
    public int selectedScan;

    float sizeMulti;
    private static standardsUI StandardsUI;

    private void Start()
    {
        settings = ctSettings.Instance();
        manager = ctSettingsManager.Instance();
        standard = (ctStandard)gold;
        // Starting width over 512, used to map the 512-unit topogram layout onto the image's real
        // size.
        sizeMulti = topoImage.GetComponent<RectTransform>().sizeDelta.x / 512;

        // A small placeholder is made when none is assigned, because takeTopo passes topoTex to
        // createScanogram and then displays it.
        if (topoTex == null)
        {
            topoTex = new Texture2D(16, 16);
        }
    }

    private void Update()
    {
        // Highlighting runs only while standardsManager.goldBool is set and boxes exist. The
        // selected box and its number take that box's selectedColour, and all others are white.
        if (standardsManager.goldBool && scanBoxes!=null)
        {
            for (int i = 0; i < scanBoxes.Length; i++)
            {
                topogramBox box = scanBoxes[i].GetComponent<topogramBox>();
                if (selectedScan == i)
                {
                    scanBoxes[i].GetComponent<Image>().color = box.selectedColour;
                    box.numberText.color = box.selectedColour;
                }
                else
                {
                    scanBoxes[i].GetComponent<Image>().color = Color.white;
                    box.numberText.color = Color.white;
                }
            }
        }
    }

    //Turns the standard on
    public override void goldOn()
    {
        // In mode 2 this call does nothing, so the panel is never shown there.
        if (modes.mode != 2)
        {
            goldPanel.SetActive(true);
            monitorPanel.SetActive(false);
            // The topogram must be built before the boxes, because box positions and sizes are
            // fractions of the image size that takeTopo sets.
            updateTexts();
            takeTopo();
            createTopoBoxes();
        }
    }

    //Turns the standard off
    public override void goldOff()
    {
        goldPanel.SetActive(false);
        monitorPanel.SetActive(true);
        // Only the objects are destroyed; the array is kept until createTopoBoxes replaces it on
        // the next goldOn.
        if (scanBoxes != null)
        {
            for (int i = 0; i < scanBoxes.Length; i++)
            {
                Destroy(scanBoxes[i]);
            }
        }
    }

    private void OnEnable()
    {
        // The panel starts hidden each time this component is enabled, until goldOn shows it.
        goldPanel.SetActive(false);
    }

    private void takeTopo()
    {
        // Loaded slices count only when the loaded set has any textures and is flagged for
        // topogram use.
        bool useDefSlices = (manager.loadedSet.sliceTextures.Count > 0 && manager.loadedSet.useInTopo);
        List<float> sliceLocations = new List<float>();
        // Slice textures and their locations are gathered into the default set, then combined into
        // topoTex using the standard's lateral flag.
        ctImageFunctions.loadDefaultSlices(manager.defaultSet.sliceTextures, standard.topoSliceEnd, standard.topoSliceStart, standard.topoMaxImages, useDefSlices, sliceLocations);
        ctImageFunctions.createScanogram(manager.defaultSet.sliceTextures, topoTex, standard.topoLat, sliceLocations);
        // The gathered slices are dropped once the scanogram exists, and unreferenced assets are
        // unloaded so those textures can be freed.
        sliceLocations.Clear();
        manager.defaultSet.sliceTextures.Clear();
        Resources.UnloadUnusedAssets();
        topoImage.texture = topoTex;
        // Length is texture height times resdiv; over 512, both sides are scaled so the length
        // becomes 512, e.g. height 256 with a resdiv of 4 gives length 1024 and width 256.
        float imageWidth = 512f, imageLength = topoTex.height*ctImageFunctions.resdiv;
        if (imageLength > imageWidth)
        {
            imageWidth = (512f/imageLength) * imageWidth;
            imageLength = (512f/imageLength) * imageLength;
        }
        topoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(imageWidth * sizeMulti, imageLength * sizeMulti);
        float imagePosX = (topoBackground.sizeDelta.x - (imageWidth * sizeMulti)) / 2;
        float imagePosY = (topoBackground.sizeDelta.y - (imageLength * sizeMulti)) / 2;
        topoImage.transform.localPosition = new Vector3(imagePosX, -imagePosY, 0);
    }

    private void createTopoBoxes()
    {
        // Boxes from an earlier goldOn are destroyed first, so repeated calls do not stack boxes.
        if (scanBoxes != null)
        {
            for (int i = 0; i < scanBoxes.Length; i++)
            {
                Destroy(scanBoxes[i]);
            }
        }
        // The scan count comes from sliceThickness's length; startPos and endPos need at least
        // that many entries.
        scanBoxes = new GameObject[standard.sliceThickness.Length];
        for (int i = 0; i < standard.sliceThickness.Length; i++)
        {
            GameObject box = Instantiate(scanBox);
            box.transform.parent = topoImage.transform;
            // Positions are fractions of the image size, with y negated so larger fractions sit
            // further down; e.g. x 0.25 on a 400-wide image gives 100.
            float xStart = standard.startPos[i].x * topoImage.GetComponent<RectTransform>().sizeDelta.x;
            float yStart = -standard.startPos[i].y * topoImage.GetComponent<RectTransform>().sizeDelta.y;
            float xEnd = standard.endPos[i].x * topoImage.GetComponent<RectTransform>().sizeDelta.x;
            float yEnd = -standard.endPos[i].y * topoImage.GetComponent<RectTransform>().sizeDelta.y;
            float xSize = xEnd - xStart;
            // Sizes are absolute differences, so an end left of or above its start still gives a
            // positive size while the box stays anchored at the start point.
            float ySize = yStart - yEnd;
            box.transform.localPosition = new Vector3(xStart, yStart, 0);
            box.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Abs(xSize), Mathf.Abs(ySize));
            // scanId must equal the array index, because the box's selectors and corners copy it
            // into selectedScan.
            box.GetComponent<topogramBox>().scanId = i;
            // Numbers shown on boxes are one-based.
            box.GetComponent<topogramBox>().numberText.text = (i+1).ToString();
            scanBoxes[i] = box;
        }
    }

    public void updateTexts()
    {
        topoAngleText.text = "0 Degrees (AP)";
        if (standard.topoLat)
        {
            topoAngleText.text = "90 Degrees (Lat)";
        }

        tableDirText.text = "Table In";
        if (standard.tableDir)
        {
            tableDirText.text = "Table Out";
        }

        // tableDist is an index into the manager's topoDistances table, not a distance itself.
        tableDistText.text = manager.topoDistances[standard.tableDist].ToString() + "mm";

        if (standard.doseLoaded)
        {
            // Dose shows as a whole number and rate to one decimal, e.g. 2.46 becomes 2.5; the
            // comparisons below use the same rounding.
            dosageText.text = "Dose: " + Mathf.RoundToInt(standard.dose).ToString() + "mL";
            doseRateText.text = "Dose Rate: " + (Mathf.Round(standard.doseRate * 10) / 10).ToString() + "mL/s";
            // correctTime is split into whole minutes and seconds, each padded to two digits; e.g.
            // 95.7 shows as 01:35.
            string minutes = Mathf.Floor(standard.correctTime / 60).ToString("00");
            string seconds = Mathf.Floor(standard.correctTime % 60).ToString("00");
            doseDurationText.text = "Duration: " + minutes + ":" + seconds;
        }
        else
        {
            dosageText.text = "Dose:";
            doseRateText.text = "Dose Rate:";
            doseDurationText.text = "Duration:";
        }

        scanHeadingText.text = "Scan " + (selectedScan + 1).ToString();
        // Per-scan standard values are indices into the manager's value tables, and the text shows
        // the table entry.
        sliceThicknessText.text = "Slice Thickness: "+manager.sliceThicknesses[standard.sliceThickness[selectedScan]].ToString();
        sliceIntervalText.text = "Slice Interval: " + manager.sliceIntervals[standard.sliceInterval[selectedScan]].ToString();
        kvpText.text = "KVp: " + manager.kvps[standard.kvp[selectedScan]].ToString();
        maText.text = "mA: " + manager.mas[standard.ma[selectedScan]].ToString();

        doseModText.text = "Dose Modulation: Off";
        if (standard.doseMod[selectedScan])
        {
            doseModText.text = "Dose Modulation: On";
        }
        scanDirText.text = "Table In";
        if (standard.tableOut[selectedScan])
        {
            scanDirText.text = "Table Out";
        }

        headToToeText.text = "Head to toe";
        if (standard.reverseImages[selectedScan])
        {
            headToToeText.text = "Toe to head";
        }

        // The instructions index picks a dropdown option, so it must lie within that dropdown's
        // option count.
        instructionsText.text = instructionsDropDown.options[standard.instructions[selectedScan]].text;
        commentsText.text = standard.comments[selectedScan];

        // From here each shown value is recoloured by comparing the user's setting with the
        // standard's.
        if (settings.topoLat == standard.topoLat)
        {
            topoAngleText.color = correctColour;
        }
        else
        {
            topoAngleText.color = wrongColour;
        }

        if (settings.tableDir == standard.tableDir)
        {
            tableDirText.color = correctColour;
        }
        else
        {
            tableDirText.color = wrongColour;
        }

        if (settings.tableDist == standard.tableDist)
        {
            tableDistText.color = correctColour;
        }
        else
        {
            tableDistText.color = wrongColour;
        }

        if (standard.doseLoaded)
        {
            doseHeadingText.color = Color.black;
            // Doses match when they round to the same whole number, e.g. 49.6 and 50.4 both give
            // 50.
            if (Mathf.RoundToInt(settings.dose) == Mathf.RoundToInt(standard.dose))
            {
                dosageText.color = correctColour;
            }
            else
            {
                dosageText.color = wrongColour;
            }

            if ((Mathf.Round(settings.doseRate * 10) / 10) == (Mathf.Round(standard.doseRate * 10) / 10))
            {
                doseRateText.color = correctColour;
            }
            else
            {
                doseRateText.color = wrongColour;
            }

            // Both bounds are strict: with correctTime 60 and tolerance 4, a time strictly between
            // 58 and 62 is correct, but exactly 58 or 62 is wrong.
            if (manager.doseTimeScan < standard.correctTime + doseDurationTolerence / 2 && manager.doseTimeScan > standard.correctTime - doseDurationTolerence / 2)
            {
                doseDurationText.color = correctColour;
            }
            else
            {
                doseDurationText.color = wrongColour;
            }
        }
        else
        {
            // With no dose in the standard, the dose section is greyed out rather than marked
            // wrong.
            doseHeadingText.color = Color.grey;
            dosageText.color = Color.grey;
            doseRateText.color = Color.grey;
            doseDurationText.color = Color.grey;
        }

        // If the user has no scan at selectedScan, every per-scan value is marked wrong, since
        // there is nothing to compare.
        if (settings.ctScans.Count-1 >= selectedScan)
        {
            // Per-scan comparisons use the stored indices directly, not the table values shown in
            // the texts.
            if (settings.ctScans[selectedScan].sliceThickness == standard.sliceThickness[selectedScan])
            {
                sliceThicknessText.color = correctColour;
            }
            else
            {
                sliceThicknessText.color = wrongColour;
            }

            if (settings.ctScans[selectedScan].sliceInterval == standard.sliceInterval[selectedScan])
            {
                sliceIntervalText.color = correctColour;
            }
            else
            {
                sliceIntervalText.color = wrongColour;
            }

            if (settings.ctScans[selectedScan].kvp == standard.kvp[selectedScan])
            {
                kvpText.color = correctColour;
            }
            else
            {
                kvpText.color = wrongColour;
            }

            if (settings.ctScans[selectedScan].ma == standard.ma[selectedScan])
            {
                maText.color = correctColour;
            }
            else
            {
                maText.color = wrongColour;
            }

            if (settings.ctScans[selectedScan].doseMod == standard.doseMod[selectedScan])
            {
                doseModText.color = correctColour;
            }
            else
            {
                doseModText.color = wrongColour;
            }

            if (settings.ctScans[selectedScan].tableOut == standard.tableOut[selectedScan])
            {
                scanDirText.color = correctColour;
            }
            else
            {
                scanDirText.color = wrongColour;
            }

            if (settings.ctScans[selectedScan].reverseImages == standard.reverseImages[selectedScan])
            {
                headToToeText.color = correctColour;
            }
            else
            {
                headToToeText.color = wrongColour;
            }

            if (settings.ctScans[selectedScan].instructions == standard.instructions[selectedScan])
            {
                instructionsText.color = correctColour;
            }
            else
            {
                instructionsText.color = wrongColour;
            }
        }
        else
        {
            sliceThicknessText.color = wrongColour;
            sliceIntervalText.color = wrongColour;
            kvpText.color = wrongColour;
            maText.color = wrongColour;
            doseModText.color = wrongColour;
            scanDirText.color = wrongColour;
            headToToeText.color = wrongColour;
            instructionsText.color = wrongColour;
        }
    }

    /// <summary>
    /// The scene is searched only while the cached reference is null or destroyed. If none is
    /// found, an error is logged and null is returned.
    /// </summary>
    public static standardsUI Instance()
    {
        if (!StandardsUI)
        {
            StandardsUI = FindObjectOfType(typeof(standardsUI)) as standardsUI;
            if (!StandardsUI)
                Debug.LogError("There needs to be one active StandardsUI script on a GameObject in your scene.");
        }

        return StandardsUI;
    }

}
