/*
 * Simulates a CT workflow in three stages. A topogram pass moves the table along Z, records which
 * fraction of the patient's height it covered, and builds a scanogram texture. The user then drags
 * rectangles on that image; each rectangle's corners are stored, normalised to 0–1, in the shared
 * ctSettings scan list. Taking the scan converts every rectangle back into table positions and
 * slice fractions and loads slice textures into outSlices for the viewer. The topo* fields written
 * when the topogram finishes carry state into takeScanE. Update keeps the on-screen boxes and
 * parameter texts in step with the selected scan every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Quavoro.Rendering;
using Quavoro.Score;

public class ctSettingsManager : MonoBehaviour {

    /// <summary>
    /// Cached in Start from the ctSettings singleton, so Update and the UI handlers assume Start
    /// has already run.
    /// </summary>
    ctSettings settings;

    [Header("data")]
    public ctDataSet defaultSet; //doseData set for generating topos/scans
    /// <summary>
    /// Only consulted for whether it holds slice textures (and, for topograms, useInTopo), which
    /// decides the useTables flag passed to the image loader.
    /// </summary>
    public ctDataSet loadedSet; //loaded doseData set for image rendering
    [Header("topogram stuff")]
    public float[] topoDistances;
    public float ctDiameter = 600.0f;
    [HideInInspector] public float doseTimeScan; //time taken to complete scan (for dose calculation)

    [Header("ct scan stuff")]
    public float[] sliceThicknesses;
    public float[] sliceIntervals;
    public int[] kvps;
    public int[] mas;

    /// <summary>
    /// Shown only while a scan is selected; otherwise Update hides them.
    /// </summary>
    public Text sliceThicknessText;
    public Text sliceIntervalText;
    public Text kvpText;
    public Text maText;

    public Texture2D blankSlice;

    [Header("UI")]
    public Button stopButton;

    [Header("misc")]
    public Transform patientCentre;

    /// <summary>
    /// Set when a new box is started and cleared on left-mouse release or when the component is
    /// disabled.
    /// </summary>
    [HideInInspector] public bool creatingScan = false;
    /// <summary>
    /// Index into settings.ctScans, with -1 meaning no selection.
    /// </summary>
    [HideInInspector] public int selectedScan = -1;
    /// <summary>
    /// Re-read from selectedScan every Update; the UI handlers below dereference it directly, so
    /// they need a selection to exist.
    /// </summary>
    ctSettings.ctScan currentScan;

    public GameObject topogramImage;
    public GameObject scanBox;
    /// <summary>
    /// One UI box per entry in settings.ctScans, rebuilt by refreshScanBoxes; the index of a box is
    /// also its scan's index.
    /// </summary>
    GameObject[] scanBoxes;
    public bool dragging = false;
    /// <summary>
    /// 0 moves the start corner, 2 the end corner, 1 start-y with end-x, and any other value
    /// start-x with end-y, as draggingIt applies them.
    /// </summary>
    public int whichCorner;
    [HideInInspector] public bool topogramTaken; //whether a topogram has been taken or not
    [HideInInspector] public bool scanTaken; //whether a scan has been taken or not
    bool takingScan; //whether a scan is currently being taken;

    float topoStartPos; //the z position where the table was before scanning was done - can be used to move back to the same position afterwards;
    bool topoDir; //the table direction that was used to take the topogram
    float topoDist; //the table distance that was used to take the topogram
    float topoStartSlice; //the starting slice - can be used to convert the normalised ctScan coords to slice number;
    float topoEndSlice; //the ending slice - can be used to convert the normalised ctScan coords to slice number;
    [HideInInspector] public float patientDistFromCenter; //what distance was the patient from the 'center' of the scanner during the topogram / scan - can be used to calculate what the coordinates were during the scan;
    [HideInInspector] public float patientRotationOnScan;

    /// <summary>
    /// takingTopogram stays true for the whole coroutine and blocks a second topogram;
    /// takingTopogramMain covers only the outward pass and the image build, and controls the stop
    /// button.
    /// </summary>
    bool takingTopogram;
    bool takingTopogramMain;
    /// <summary>
    /// Working values produced by calculateTopoSettings and calculateTopoSlices during a topogram,
    /// copied into settings and the topo* fields once it completes.
    /// </summary>
    float topogramTargetPos;
    float topogramMoveSpeed;
    float topogramStartSlice;
    float topogramEndSlice;
    int topogramMaxYimages;
    float topogramTableDist;
    float topogramPatientStartPos;

    public machinePart tableY;
    public machinePart tableZ;

    public GameObject scanningPanel;
    public Material radiationGlow;

    public fillGoldPanel ctGoldSelector;

    public AudioSource exposureSound;

    public Texture2D topogramTexture;

    public Transform laserPos;

    public Slider sliceSlider;
    /// <summary>
    /// Outer lists are per scan, inner lists per slice; takeScanE fills both in step with
    /// settings.ctScans.
    /// </summary>
    public List<List<float>> outSliceSize;
    public List<List<Texture2D>> outSlices;
    [HideInInspector] public int displayedSlice;
    [HideInInspector] public int displayedScan;

    private string currentStandardFile;

    /// <summary>
    /// Supplies a small fallback texture so scanogram creation always has a target, and starts the
    /// glow material with its emission off.
    /// </summary>
    void Start () {
        if(topogramTexture == null) {
            topogramTexture = new Texture2D(16, 16);
        }
        settings = ctSettings.Instance();
        radiationGlow.SetColor("_EmissionColor", Color.black);
        outSlices = new List<List<Texture2D>>();
        outSliceSize = new List<List<float>>();
    }
	
    /// <summary>
    /// The mouse-release check runs before draggingIt, so the frame the button is let go no longer
    /// moves a corner.
    /// </summary>
    void Update() {
        if(Input.GetMouseButtonUp(0)) {
            dragging = false;
            creatingScan = false;
        }
        // currentScan must be resolved first because enabled() calls updateTexts, which indexes
        // the arrays through it.
        if(settings.ctScans.Count > 0 && selectedScan > -1) {
            currentScan = settings.ctScans[selectedScan];
        }
        else {
            currentScan = null;
        }
        if (settings.ctScans.Count > 0) {
            if(selectedScan > -1) {
                enabled();
            }
            else {
                disabled();
            }
        }
        else {
            disabled();
        }

        if(dragging) {
            draggingIt();
        }

        // For each box, highlight it and its corners if selected, then place it from its
        // normalised corners.
        if(scanBoxes != null) {
            for(int i=0; i < scanBoxes.Length; i++) {
                topogramBox Tbox = (topogramBox)scanBoxes[i].GetComponent<topogramBox>();
                Tbox.scanId = i;
                Tbox.numberText.text = (i + 1).ToString();
                if (selectedScan == i) {
                    for(int c=0; c < Tbox.corners.Length; c++) {

                        Tbox.corners[c].SetActive(true);
                    }
                    scanBoxes[i].GetComponent<Image>().color = Tbox.selectedColour;
                    Tbox.numberText.color = Tbox.selectedColour;
                }
                else {
                    for (int c = 0; c < Tbox.corners.Length; c++) {
                        Tbox.corners[c].SetActive(false);
                    }
                    scanBoxes[i].GetComponent<Image>().color = Color.white;
                    Tbox.numberText.color = Color.white;
                }

                //get overall size of topogram image
                DPIScaleUI.Instance.ScaledSizeDelta(topogramImage.GetComponent<RectTransform>().sizeDelta);
                // Normalised corners are multiplied by this size, with y negated because
                // normalised y grows downward while UI y grows upward; e.g. start (0.2,0.1), end
                // (0.6,0.5) on a 400×800 image give (80,-80) and (240,-400).
                Vector2 topoSize = topogramImage.GetComponent<RectTransform>().sizeDelta;
                //convert position into global position
                float globalStartX = settings.ctScans[i].startPos.x * topoSize.x;
                float globalStartY = -settings.ctScans[i].startPos.y * topoSize.y;

                float globalEndX = settings.ctScans[i].endPos.x * topoSize.x;
                float globalEndY = -settings.ctScans[i].endPos.y * topoSize.y;

                float xDist = globalEndX - globalStartX;
                float yDist = globalStartY - globalEndY;
                
                float cornerStartX = globalStartX;
                float cornerStartY = globalStartY;
                float cornerEndX = globalEndX;
                float cornerEndY = globalEndY;

                // If the end lies left of the start, swap so cornerStartX is always the left edge.
                if(xDist < 0) {
                    cornerStartX = globalEndX;
                    cornerEndX = globalStartX;
                }

                // yDist < 0 means the end is higher than the start in normalised terms; swapping
                // keeps cornerStartY as the top (larger UI y) edge.
                if(yDist < 0) {
                    cornerStartY = globalEndY;
                    cornerEndY = globalStartY;
                }

                float topoBoxwidth = cornerEndX - cornerStartX;
                // After the swaps cornerStartY is the top edge, so this is zero or negative; the
                // box size below takes its absolute value. In the example above the box sits at
                // (80,-80) with size 160×320 before UIScale.
                yDist = cornerEndY - cornerStartY;

                Vector3 startPos = new Vector3(cornerStartX, cornerStartY, 0.0f);
                scanBoxes[i].transform.localPosition = startPos;

                //size of scanBox
                Vector2 size = new Vector2(Mathf.Abs(topoBoxwidth), Mathf.Abs(yDist)) * DPIScaleUI.Instance.UIScale;

                scanBoxes[i].GetComponent<RectTransform>().sizeDelta = size;
            }
        }

        // The stop button is shown only during the outward topogram pass; stopTopogram also
        // handles scans, but scan stops are not reachable from this button.
        if(takingTopogramMain) {
            stopButton.gameObject.SetActive(true);
        }
        else {
            stopButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears drag state so re-enabling does not resume a drag with no button held.
    /// </summary>
    void OnDisable() {
        creatingScan = false;
        dragging = false;
    }

    void enabled() {
        updateTexts();
        sliceThicknessText.enabled = true;
        sliceIntervalText.enabled = true;
        kvpText.enabled = true;
        maText.enabled = true;
    }

    void disabled() {
        sliceThicknessText.enabled = false;
        sliceIntervalText.enabled = false;
        kvpText.enabled = false;
        maText.enabled = false;
    }

    /// <summary>
    /// Requires a non-null currentScan whose indices lie within each array; the clamping in the
    /// *Change handlers keeps them there.
    /// </summary>
    void updateTexts() {
        sliceThicknessText.text = sliceThicknesses[currentScan.sliceThickness].ToString();
        sliceIntervalText.text = sliceIntervals[currentScan.sliceInterval].ToString();
        kvpText.text = kvps[currentScan.kvp].ToString();
        maText.text = mas[currentScan.ma].ToString();
    }

    /// <summary>
    /// Fills the topo* fields from the current table position and settings, as a finished topogram
    /// would, without changing topogramTaken.
    /// </summary>
    public void loadAdminGold() {
        //set all settings to current standard 
        topoStartPos = tableZ.transform.localPosition.z;
        topoDir = settings.tableDir;
        topoDist = topoDistances[settings.tableDist] / 1000.0f;
        topoStartSlice = settings.topoSliceStart;
        topoEndSlice = settings.topoSliceEnd;
    }

    public void topoAngleToggle(bool state) {
        ctSettings.Instance().tableAngle = state;
    }

    public void topoTableDirToggle(bool state) {
        ctSettings.Instance().tableDir = state;
    }

    public void topoTableDistToggle() {
    }

    /// <summary>
    /// dir is added and the result clamped, e.g. with four thicknesses index 3 + 1 becomes 4 and is
    /// clamped back to 3.
    /// </summary>
    public void sliceThicknessChange(int dir) {
        currentScan.sliceThickness += dir;
        currentScan.sliceThickness = Mathf.Clamp(currentScan.sliceThickness, 0, sliceThicknesses.Length-1);
    }

    public void sliceIntervalChange(int dir) {
        currentScan.sliceInterval += dir;
        currentScan.sliceInterval = Mathf.Clamp(currentScan.sliceInterval, 0, sliceIntervals.Length - 1);
    }

    public void kvpChange(int dir) {
        currentScan.kvp += dir;
        currentScan.kvp = Mathf.Clamp(currentScan.kvp, 0, kvps.Length - 1);
    }
    public void maChange(int dir) {
        currentScan.ma += dir;
        currentScan.ma = Mathf.Clamp(currentScan.ma, 0, mas.Length - 1);
    }

    /// <summary>
    /// After removal the selection steps back if it now points past the end: deleting index 2 of 3
    /// leaves it at 1, and deleting the only scan leaves it at -1.
    /// </summary>
    public void deleteTopogram() {
        //if one is selected then delete that one
        if(selectedScan > -1) {
            settings.ctScans.RemoveAt(selectedScan);
            refreshScanBoxes();
        }
        if(selectedScan > settings.ctScans.Count - 1) {
            selectedScan--;
        }
    }

    /// <summary>
    /// These handlers write straight into the selected scan, so they need one to be selected.
    /// </summary>
    public void doseToggle(bool state) {
        currentScan.doseMod = state;
    }

    public void tableDirToggle(bool state) {
        currentScan.tableOut = state;
    }

    public void reverseToggle(bool state) {
        currentScan.reverseImages = state;
    }

    public void dropDownChange(int value) {
        currentScan.instructions = value;
    }

    public void commentsChange(string text) {
        currentScan.comments = text;
    }

    /// <summary>
    /// Sets the static standard file name from the protocol selector plus ".dat".
    /// </summary>
    public void loadGold() {
        standardsManager.standardFile = ctGoldSelector.fileString + ".dat";
    }

    /// <summary>
    /// Clears earlier results, then computes where the table would end: tableDir true moves +Z,
    /// false −Z. For example, a start of 1.2 with a 500 entry and tableDir false targets 0.7.
    /// </summary>
    public void takeTopogram() {
        resetScan();

        topogramTaken = false;
        scanTaken = false;
        displayedScan = 0;
        displayedSlice = 0;

        //where the bed will end at
        float startPos = tableZ.transform.localPosition.z;
        float targetPos = startPos - topoDistances[settings.tableDist] / 1000.0f;
        if (settings.tableDir) {
            targetPos = startPos + topoDistances[settings.tableDist] / 1000.0f;
        }

        float minY = tableY.GetComponent<bedLimits>().newMinY;

        // Movement starts only when no topogram is running, a patient is present, the table is at
        // or above its minimum height, and the target lies strictly inside the Z limits.
        bool b = !takingTopogram && patientControl.patientInRoom && tableY.transform.localPosition.y >= minY && targetPos > tableY.GetComponent<bedLimits>().origMinZ && targetPos < tableZ.posMax.z;
        if (modes.mode != 2) {
            b = b && ctGoldSelector.valid;
        }
        if (b) {
            if (modes.mode != 2) {
                loadGold();
                // The standard is reloaded only when the file name differs from the one loaded
                // last time.
                if (standardsManager.standardFile != currentStandardFile) {
                    standardsManager.Instance().loadStandard();
                    currentStandardFile = standardsManager.standardFile;
                }
            }

            // Uses the string form because StopCoroutine(string) only stops coroutines started by
            // name; this keeps a single topogram coroutine running.
            StopCoroutine("takeTopogramE");
            StartCoroutine("takeTopogramE", false);
        }
        else {
            // An invalid protocol outside mode 2 gets its own message; every other failed check
            // gets the generic one.
            if (modes.mode != 2 && !ctGoldSelector.valid) {
                ModalPanel.Instance().Choice("Error", "Please select a valid protocol", null);
            }
            else {
                ModalPanel.Instance().Choice("Error", "Unable to begin bed movement", null);
            }
        }
    }

    /// <summary>
    /// With instant true the table does not move and no exposure effects run; only the slice range
    /// and image are computed.
    /// </summary>
    public IEnumerator takeTopogramE(bool instant) {
        // Recorded before calculateTopoSlices, which measures the laser position against this X
        // value.
        topogramPatientStartPos = patientControl.Instance().currentPatient.transform.position.x; //record the position of the patient at the start of the scan

        var startVec = tableZ.transform.localPosition;


        // Captured here so the target is relative to it and the return trip comes back to it.
        topoStartPos = tableZ.transform.localPosition.z;


        // calculateTopoSlices runs before takingTopogram is set, so it uses the full configured
        // distance; stopTopogram later recomputes with the distance actually travelled.
        calculateTopoSettings();
        calculateTopoSlices();

        takingTopogram = true;
        takingTopogramMain = true;

        if (!instant) {
            exposureSound.Play();
            scanningPanel.SetActive(true);
            radiationGlow.SetColor("_EmissionColor", Color.white * 3.0f);

            //keep moving until distance gets bigger or its extremely close to the end
            float prevValue = Mathf.Abs(tableZ.transform.localPosition.z - topogramTargetPos);
            bool overShot = false;
            while (Mathf.Abs(tableZ.transform.localPosition.z - topogramTargetPos) > 0.02f && !overShot) {
                tableZ.moveZ(topogramMoveSpeed);

                if(Mathf.Abs(tableZ.transform.localPosition.z - topogramTargetPos) > prevValue) {
                    overShot = true;
                }
                prevValue = Mathf.Abs(tableZ.transform.localPosition.z - topogramTargetPos);
                yield return null;
            }
            exposureSound.Stop();
            radiationGlow.SetColor("_EmissionColor", Color.black);
        }

        // The lateral flag is inverted when the patient's initial z rotation is 90, -90 or 270.
        bool lat = settings.tableAngle;
        if (patientControl.Instance().initialPos.zRot == 90.0f || patientControl.Instance().initialPos.zRot == -90.0f || patientControl.Instance().initialPos.zRot == 270.0f) {
            if (settings.tableAngle) {
                lat = false;
            }
            else {
                lat = true;
            }
        }

        settings.topoSliceStart = topogramStartSlice;
        settings.topoSliceEnd = topogramEndSlice;
        settings.topoMaxImages = topogramMaxYimages;
        settings.topoLat = lat;


        // Table slices are used for the topogram only when the loaded set has textures and allows
        // topogram use.
        bool useTables = (loadedSet.sliceTextures.Count > 0 && loadedSet.useInTopo);

        List<float> out2d = new List<float>();
        // The end slice is passed before the start. The slice textures and buffer are cleared
        // after the scanogram is drawn, and unused assets are unloaded to free their memory.
        ctImageFunctions.loadDefaultSlices(defaultSet.sliceTextures, topogramEndSlice, topogramStartSlice, topogramMaxYimages, useTables, out2d); // loads slices to the buffer array
        ctImageFunctions.createScanogram(defaultSet.sliceTextures, topogramTexture, lat, out2d);
        defaultSet.sliceTextures.Clear();
        Resources.UnloadUnusedAssets();
        out2d.Clear();

        // Cleared before the return trip, so the stop button hides and stopTopogram now goes to
        // its scan branch.
        takingTopogramMain = false;
        if (!instant) {
            //keep moving until distance gets bigger or its extremely close to the end
            float prevValue = Mathf.Abs(tableZ.transform.localPosition.z - topoStartPos);
            bool overShot = false;
            // Same stop rule as the outward pass; afterwards the table is snapped to the exact
            // starting position.
            while (Mathf.Abs(tableZ.transform.localPosition.z - topoStartPos) > 0.02f && !overShot) {
                tableZ.moveZ(-topogramMoveSpeed);

                if (Mathf.Abs(tableZ.transform.localPosition.z - topoStartPos) > prevValue) {
                    overShot = true;
                }
                prevValue = Mathf.Abs(tableZ.transform.localPosition.z - topoStartPos);
                yield return null;
            }
            tableZ.transform.localPosition = startVec;
        }


        // takeScanE reads these to map scan boxes to table positions and slice fractions.
        topoStartSlice = topogramStartSlice;
        topoEndSlice = topogramEndSlice;
        topoDist = topoDistances[settings.tableDist] / 1000.0f;
        topoDir = settings.tableDir;
        topogramTaken = true;
        takingTopogram = false;
        scanningPanel.SetActive(false);
    }

    /// <summary>
    /// During the outward pass this retargets to the current position, ending the move on the next
    /// frame. It recomputes slices from the distance actually travelled, since takingTopogram is
    /// true by then.
    /// </summary>
    public void stopTopogram() {
        if (takingTopogramMain) {
            topogramTargetPos = tableZ.transform.localPosition.z;
            calculateTopoSlices();
        }
        else {
            if (takingScan) {
                stopScan();
            }
        }
    }

    /// <summary>
    /// The move speed is a ±1 direction passed to moveZ; e.g. a start of 1.0, distance 0.5 and
    /// tableDir true give target 1.5 and speed +1.
    /// </summary>
    void calculateTopoSettings() {
        topogramTargetPos = topoStartPos - topoDistances[settings.tableDist] / 1000.0f;
        topogramMoveSpeed = -1.0f;
        
        if (settings.tableDir) {
            topogramMoveSpeed = 1.0f;
            topogramTargetPos = topoStartPos + topoDistances[settings.tableDist] / 1000.0f;
        }
    }

    /// <summary>
    /// Expresses the laser's X position, relative to where the patient started, as a fraction of
    /// patient height (the height value is divided by 1000).
    /// </summary>
    void calculateTopoSlices() {
        var patient = patientControl.Instance().currentPatient;
        float patientHeight = patient.height / 1000f;
        var initialPos = patientControl.Instance().initialPos;

        float patientStart = topogramPatientStartPos;
        bool dir = settings.tableDir;

        topogramTableDist = topoDistances[settings.tableDist] / 1000.0f;
        if (takingTopogram) {
            topogramTableDist = Mathf.Abs(topogramTargetPos - topoStartPos);
        }

        // Feet first, e.g. laser 2.0, patientStart 1.5, height 1.8, distance 0.5: start = 0.5/1.8
        // ≈ 0.278 and end = 1.0/1.8 ≈ 0.556. Head first measures from patientStart − height and
        // inverts with 1 − x.
        if (initialPos.feetFirst) {
            topogramStartSlice = (laserPos.position.x - patientStart) / patientHeight;
            topogramEndSlice = (laserPos.position.x - (patientStart - topogramTableDist)) / patientHeight;
        }
        else {
            topogramStartSlice = 1.0f - ((laserPos.position.x - (patientStart - patientHeight)) / patientHeight);
            topogramEndSlice = 1.0f - ((laserPos.position.x - (patientStart - patientHeight - topogramTableDist)) / patientHeight);
        }

        
        // For +Z travel the end is mirrored to the other side of the start: end = 2·start − end.
        if (dir) {
            topogramEndSlice = topogramStartSlice + (topogramStartSlice - topogramEndSlice);
        }

        if (dir && !initialPos.feetFirst) {
            float tempEnd = topogramStartSlice;
            topogramStartSlice = topogramEndSlice;
            topogramEndSlice = tempEnd;
        }

        // Together with the swap above, the start and end are exchanged for head-first +Z and
        // feet-first −Z travel; the feet-first example becomes start 0.556, end 0.278.
        if (!dir & initialPos.feetFirst) {
            float tempStart = topogramStartSlice;
            topogramStartSlice = topogramEndSlice;
            topogramEndSlice = tempStart;
        }

        // 512 image rows per 0.5 units of travel, then integer-divided by resdiv; e.g. 0.5 units
        // gives 512 / resdiv.
        float topoDelatedLength = 0.5f;

        topogramMaxYimages = Mathf.FloorToInt((topogramTableDist / topoDelatedLength) * 512) / ctImageFunctions.resdiv;
    }

    /// <summary>
    /// Ignored while the right button is held. Creates a new scan, selects it, takes its start
    /// corner from the mouse, then drags the end corner (whichCorner 2).
    /// </summary>
    public void clickDragStart() {
        if(topogramTaken && !Input.GetMouseButton(1)) {
            resetScan();
            scanTaken = false;

            creatingScan = true;
            settings.ctScans.Add(new ctSettings.ctScan());
            selectedScan = settings.ctScans.Count-1;
            currentScan = settings.ctScans[selectedScan];

            //get overall size of topogram image
            Vector2 topoSize = DPIScaleUI.Instance.ScaledSizeDelta(topogramImage.GetComponent<RectTransform>().sizeDelta);
            //get the difference between the mouse position and position of the image (+ offsets)
            float mouseDiffX = Input.mousePosition.x - topogramImage.transform.position.x;
            float mouseDiffY = Input.mousePosition.y - topogramImage.transform.position.y;
            //normalise this position
            float normX = Mathf.Clamp01(mouseDiffX / topoSize.x);
            // mouseDiffY is negative below the image's anchor point, so e.g. 200 px below on an
            // 800 px image gives −0.25 + 1 = 0.75, and inverting yields 0.25 as the downward
            // fraction.
            float normY = Mathf.Clamp01((mouseDiffY / topoSize.y) + 1.0f);
            normY = 1.0f - normY;
            //convert this to a 0-1 range 
            //set this to startPos of topogramStart
            currentScan.startPos = new Vector2(normX, normY);

            // Rebuilt so a box exists for the new entry before Update positions it.
            refreshScanBoxes();
            dragging = true;
            whichCorner = 2;
            selectedScan = settings.ctScans.Count - 1;
        }
    }

    /// <summary>
    /// Ends the drag, removes the last list entry if its box is under 0.05 wide or tall (e.g. x
    /// from 0.30 to 0.33), then normalises all corners.
    /// </summary>
    public void clickDragEnd() {
        if (topogramTaken && !Input.GetMouseButton(1)) {
            creatingScan = false;
            dragging = false;

            //measure dist of start and end and if its 0 then delete
            float zeroDist = 0.05f;

            if(Mathf.Abs(currentScan.startPos.x - currentScan.endPos.x) < zeroDist || Mathf.Abs(currentScan.startPos.y - currentScan.endPos.y) < zeroDist) {
                //scan is essentially 0 size and should probably be removed
                settings.ctScans.RemoveAt(settings.ctScans.Count - 1);
                selectedScan--;
                refreshScanBoxes();
            }

            //check all start and end positions and make sure the start os always bottom left and end is always top right
            checkCorners();
        }
    }

    //instantiate the required number of boxes at the start
    //update each boxes position as a RectTransform where X and Y are between 0 - 1 are the borders
    public void refreshScanBoxes() {
        if (scanBoxes != null) {
            for (int i = 0; i < scanBoxes.Length; i++) {
                //destroy all old scanBoxes
                Destroy(scanBoxes[i]);
            }
        }
        scanBoxes = new GameObject[settings.ctScans.Count];
        for (int i = 0; i < settings.ctScans.Count; i++) {
            GameObject newBox = Instantiate(scanBox);
            newBox.transform.parent = topogramImage.transform;
            scanBoxes[i] = newBox;
        }
    }

    //once dragging is finished go through all scanNorms and make sure start is always bottom left and end is always top right
    public void checkCorners() {
        for (int i = 0; i < scanBoxes.Length; i++) {
            //check start < end on both axis
            var startX = settings.ctScans[i].startPos.x;
            var startY = settings.ctScans[i].startPos.y;
            var endX = settings.ctScans[i].endPos.x;
            var endY = settings.ctScans[i].endPos.y;

            if (endX < startX) {
                startX = settings.ctScans[i].endPos.x;
                endX = settings.ctScans[i].startPos.x;
            }
            if (endY < startY) {
                startY = settings.ctScans[i].endPos.y;
                endY = settings.ctScans[i].startPos.y;
            }

            //set new corner values
            settings.ctScans[i].startPos = new Vector2(startX, startY);
            settings.ctScans[i].endPos = new Vector2(endX, endY);
        }
    }

    //when corner "corner" is pressed do the checking /placing
    public void dragCorner(int corner) {
        dragging = true;
        whichCorner = corner;
        scanTaken = false;
        resetScan();
    }

    void draggingIt() {
        Vector2 topoSize = DPIScaleUI.Instance.ScaledSizeDelta(topogramImage.GetComponent<RectTransform>().sizeDelta);

        float mouseDiffX = Input.mousePosition.x - topogramImage.transform.position.x;
        float mouseDiffY = Input.mousePosition.y - topogramImage.transform.position.y;

        float normX = Mathf.Clamp01(mouseDiffX / topoSize.x);
        // Unlike clickDragStart, y may go 0.15 beyond either image edge, so after inversion it
        // spans −0.15 to 1.15.
        float normY = Mathf.Clamp((mouseDiffY / topoSize.y) + 1.0f, -0.15f, 1.15f);
        normY = 1.0f - normY;

        Vector2 position = new Vector2(normX, normY);

        //if start position
        if (whichCorner == 0) {
            //then set that to the mouse position
            currentScan.startPos = position;
        }
        else {
            //if mouse position start y and position end x
            if (whichCorner == 1) {
                //then set x + y
                currentScan.startPos = new Vector2(currentScan.startPos.x, position.y);
                currentScan.endPos = new Vector2(position.x, currentScan.endPos.y);
            }
            else {
                //if end position
                if (whichCorner == 2) {
                    //then set that to the mouse position
                    currentScan.endPos = position;
                }
                else {
                    //mouse position end y and position start x
                    currentScan.startPos = new Vector2(position.x, currentScan.startPos.y);
                    currentScan.endPos = new Vector2(currentScan.endPos.x, position.y);
                }
            }
        }
    }

    /// <summary>
    /// Needs a finished topogram and at least one box; any topogram or scan coroutine is stopped
    /// first so only one drives the table.
    /// </summary>
    public void takeScan() {
        if (topogramTaken && settings.ctScans.Count > 0) {
            resetScan();

            StopCoroutine("takeTopogramE");
            StopCoroutine("takeScanE");
            StartCoroutine("takeScanE", false);
        }
    }

    /// <summary>
    /// Records dose time, the patient's offset from the laser and the patient's rotation, then
    /// replays every box in list order.
    /// </summary>
    public IEnumerator takeScanE(bool instant) {
        doseTimeScan = settings.duration;
        patientDistFromCenter = patientCentre.position.y - laserPos.position.y;
        patientRotationOnScan = patientControl.Instance().patientParent.patientRotation;

        scanTaken = false;
        takingScan = true;
        displayedScan = 0;
        displayedSlice = 0;

        scanningPanel.SetActive(true);

        // Results from any earlier scan are discarded before new ones are loaded.
        outSlices.Clear();
        outSliceSize.Clear();
        Resources.UnloadUnusedAssets();
        

        //return to initial position and take track back roughly
        if (!instant) {
            // Returns to the topogram start at a fixed ±1 step, then snaps exactly onto it.
            while (Mathf.Abs(tableZ.transform.localPosition.z - topoStartPos) > 0.02f) {
                if (topoStartPos > tableZ.transform.localPosition.z) {
                    tableZ.moveZ(1.0f);
                }
                else {
                    tableZ.moveZ(-1.0f);
                }
                yield return null;
            }
            tableZ.transform.localPosition = new Vector3(tableZ.transform.localPosition.x, tableZ.transform.localPosition.y, topoStartPos);
        }

        int currentScan = 0;
        //work out whether the patient's head or feet are closest to the origin
        bool patientDirection = patientControl.Instance().initialPos.feetFirst;

        while (currentScan < settings.ctScans.Count) {
            // Box y is measured from topoStartPos along the topogram distance. With start 1.0 and
            // distance 0.5, −Z head first maps y 0.2 to 0.9 and y 0.6 to 0.7; feet first uses 1 −
            // y, giving 0.6 and 0.8.
            float normDist = Mathf.Abs(topoDist);

            float scanStartPos = topoStartPos - (settings.ctScans[currentScan].startPos.y * normDist);
            float scanEndPos = topoStartPos - (settings.ctScans[currentScan].endPos.y * normDist);

            if (patientDirection) {
                scanStartPos = topoStartPos - ((1.0f - settings.ctScans[currentScan].startPos.y) * normDist);
                scanEndPos = topoStartPos - ((1.0f - settings.ctScans[currentScan].endPos.y) * normDist);
            }

            // For +Z topograms the offsets are added and the start and end are taken from endPos
            // and startPos respectively; head first uses 1 − y instead.
            if (topoDir) {
                scanStartPos = topoStartPos + (settings.ctScans[currentScan].endPos.y * topoDist);
                scanEndPos = topoStartPos + (settings.ctScans[currentScan].startPos.y * topoDist);

                if (!patientDirection) {
                    scanStartPos = topoStartPos + ((1.0f - settings.ctScans[currentScan].endPos.y) * topoDist);
                    scanEndPos = topoStartPos + ((1.0f - settings.ctScans[currentScan].startPos.y) * topoDist);
                }
            }

            //work out table direction
            if (settings.ctScans[currentScan].tableOut) {
                float temp = scanStartPos;
                scanStartPos = scanEndPos;
                scanEndPos = temp;
            }

            // The table moves to the start, then exposure runs while it travels to the end.
            if (!instant) {
                while (Mathf.Abs(tableZ.transform.localPosition.z - scanStartPos) > 0.02f) {
                    if (scanStartPos > tableZ.transform.localPosition.z) {
                        tableZ.moveZ(1.0f);
                    }
                    else {
                        tableZ.moveZ(-1.0f);
                    }
                    yield return null;
                }
                tableZ.transform.localPosition = new Vector3(tableZ.transform.localPosition.x, tableZ.transform.localPosition.y, scanStartPos);

                exposureSound.Play();
                radiationGlow.SetColor("_EmissionColor", Color.white * 3.0f);

                while (Mathf.Abs(tableZ.transform.localPosition.z - scanEndPos) > 0.02f) {
                    if (scanEndPos > tableZ.transform.localPosition.z) {
                        tableZ.moveZ(1.0f);
                    }
                    else {
                        tableZ.moveZ(-1.0f);
                    }
                    yield return null;
                }

                exposureSound.Stop();
                radiationGlow.SetColor("_EmissionColor", Color.black);
            }

            outSlices.Add(new List<Texture2D>());
            outSliceSize.Add(new List<float>());

            
            // Maps box y across the topogram's slice range, e.g. a range of 0.3–0.7 with y 0.25
            // and 0.75 gives scanStart 0.6 and scanEnd 0.4; scanEnd simplifies to startMin +
            // length·(1 − endPos.y).
            float startMin = Mathf.Min(topoStartSlice, topoEndSlice);
            float startMax = Mathf.Max(topoStartSlice, topoEndSlice);
            float patientDelatedLength = Mathf.Abs(startMax - startMin);

            float scanStart = startMin + (patientDelatedLength * (1.0f - settings.ctScans[currentScan].startPos.y));
            float scanEnd = startMax - (patientDelatedLength - (patientDelatedLength * (1.0f - settings.ctScans[currentScan].endPos.y)));

            // Puts the larger fraction first; reverseImages then flips the order.
            if (scanStart < scanEnd) {
                float temp = scanStart;
                scanStart = scanEnd;
                scanEnd = temp;
            }

            if (settings.ctScans[currentScan].reverseImages) {
                float temp = scanStart;
                scanStart = scanEnd;
                scanEnd = temp;
            }

            // Image count is span × numSlices × sliceThickness ÷ chosen interval, rounded; e.g.
            // 0.2 × 500 × 1 ÷ 2 = 50.
            int scanMaxImages = Mathf.RoundToInt((Mathf.Abs(scanEnd - scanStart)) * defaultSet.numSlices * defaultSet.sliceThickness / sliceIntervals[settings.ctScans[currentScan].sliceInterval]);

            settings.ctScans[currentScan].sliceStart = scanStart;
            settings.ctScans[currentScan].sliceEnd = scanEnd;
            settings.ctScans[currentScan].maxImages = scanMaxImages;

            // Unlike the topogram, this ignores useInTopo.
            bool useTables = (loadedSet.sliceTextures.Count > 0);

            ctImageFunctions.loadDefaultSlices(outSlices[currentScan], scanStart, scanEnd, scanMaxImages, useTables, outSliceSize[currentScan]); // loads slices to the buffer array



            currentScan++;
            // Yields between scans so that loading is spread over frames.
            yield return null;
        }

        if (!instant) {

            //return to initial position and take track back roughly
            while (Mathf.Abs(tableZ.transform.localPosition.z - topoStartPos) > 0.02f) {
                if (topoStartPos > tableZ.transform.localPosition.z) {
                    tableZ.moveZ(1.0f);
                }
                else {
                    tableZ.moveZ(-1.0f);
                }
                yield return null;
            }
            tableZ.transform.localPosition = new Vector3(tableZ.transform.localPosition.x, tableZ.transform.localPosition.y, topoStartPos);
        }
        scanningPanel.SetActive(false);
        takingScan = false;
        scanTaken = true;
        // Resets the slider for scan 0 and shows the score if a score instance exists.
        updateSliceSlider();

        if (QuavoroScore.Instance) {
            QuavoroScore.Instance.ShowScore();
        }
    }

    /// <summary>
    /// Halts scan movement and exposure effects; the table stays where it stopped, and scanTaken
    /// remains false.
    /// </summary>
    void stopScan() {
        StopCoroutine("takeScanE");
        exposureSound.Stop();
        radiationGlow.SetColor("_EmissionColor", Color.black);
        scanningPanel.SetActive(false);
        takingScan = false;
    }

    /// <summary>
    /// Clamps to the valid range; a step that goes out of range returns without refreshing the
    /// slider.
    /// </summary>
    public void nextDisplayedScan(int dir) {
        displayedScan += dir;
        if (displayedScan >= settings.ctScans.Count) {
            displayedScan = settings.ctScans.Count - 1;
            return;
        }
        if (displayedScan < 0) {
            displayedScan = 0;
            return;
        }
        Debug.Log("slider updated");
        updateSliceSlider();
    }

    /// <summary>
    /// Clamps within the current scan's slices and moves the slider to match.
    /// </summary>
    public void nextDisplayedSlice(int dir) {
        displayedSlice += dir;
        if(displayedSlice >= outSlices[displayedScan].Count) {
            displayedSlice = outSlices[displayedScan].Count - 1;
            return;
        }
        if(displayedSlice < 0) {
            displayedSlice = 0;
            return;
        }
        sliceSlider.value = displayedSlice;
    }

    /// <summary>
    /// Slider callback; the float value is rounded to a slice index.
    /// </summary>
    public void displayedSliceChange(float value) {
        displayedSlice = Mathf.RoundToInt(value);
    }

    /// <summary>
    /// The range covers the displayed scan's slices; an empty list gives a maximum of −1.
    /// </summary>
    public void updateSliceSlider() {
        sliceSlider.minValue = 0;
        sliceSlider.maxValue = outSlices[displayedScan].Count - 1;
        sliceSlider.value = 0;
    }

    /// <summary>
    /// Clears displayed results and frees textures that are no longer referenced.
    /// </summary>
    public void resetScan() {
        scanTaken = false;
        displayedScan = 0;
        displayedSlice = 0;
        if (outSlices != null) {
            outSlices.Clear();
        }
        Resources.UnloadUnusedAssets();
    }

    void OnApplicationQuit() {
        if (outSlices != null) {
            outSlices.Clear();
        }
        Resources.UnloadUnusedAssets();
    }

    static ctSettingsManager CTSettingsManager;
    /// <summary>
    /// Finds the scene instance lazily and caches it; if none exists it logs an error and returns
    /// null.
    /// </summary>
    public static ctSettingsManager Instance() {
        if (!CTSettingsManager) {
            CTSettingsManager = FindObjectOfType(typeof(ctSettingsManager)) as ctSettingsManager;
            if (!CTSettingsManager) {
                Debug.LogError("There needs to be one active ctSettingsManager script on a GameObject in your scene.");
            }
        }
        return CTSettingsManager;
    }
}
