/*
 * Shows the gold standard on the CT screen. In mode 2, goldOn copies the ctStandard's values into
 * the live ctSettings, rebuilds the scan list from its arrays and sets takeCT. Update then waits
 * until the gold panel's slide animation is complete and starts a coroutine that refreshes the
 * scan boxes, selects the first scan and takes a topogram and a scan from the copied settings.
 * goldOff does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class goldCT : showGold
{
    public RawImage goldTopoImage;
    public RawImage goldSliceImage;

    ctSettings settings;
    ctSettingsManager manager;
    ctStandard standard;

    bool takeCT = false;

    // Use this for initialization
    void Start()
    {
        settings = ctSettings.Instance();
        manager = ctSettingsManager.Instance();
        // The inherited gold standard must be a ctStandard, or this cast throws.
        standard = (ctStandard)gold;
    }

    // Update is called once per frame
    void Update()
    {
        // An elapsed-to-move-time ratio of 1 or more means the panel animation has finished;
        // takeCT is cleared so the scan starts once.
        if (takeCT && showGold.elapsedTime / showGold.moveTime >= 1)
        {
            StartCoroutine(takeGoldCT());
            takeCT = false;
        }
    }

    IEnumerator takeGoldCT()
    {
        // Waits until the end of two frames, so the settings copied in goldOn have passed through
        // two Update rounds before scanning.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        manager.refreshScanBoxes();
        manager.selectedScan = 0;
        // Both captures start as coroutines, and the taken flags are set right away without
        // waiting for them to finish.
        StartCoroutine(manager.takeTopogramE(true));
        manager.topogramTaken = true;
        StartCoroutine(manager.takeScanE(true));
        manager.scanTaken = true;
        manager.updateSliceSlider();
    }

    public override void goldOn()
    {
        if (modes.mode == 2)
        {
            settings.doseLoaded = standard.doseLoaded;
            settings.dose = standard.dose;
            settings.doseRate = standard.doseRate;
            settings.correctTime = standard.correctTime;
            settings.tableAngle = standard.tableAngle;
            settings.tableDir = standard.tableDir;
            settings.tableDist = standard.tableDist;
            settings.topoSliceStart = standard.topoSliceStart;
            settings.topoSliceEnd = standard.topoSliceEnd;
            settings.topoMaxImages = standard.topoMaxImages;

            settings.ctScans.Clear();

            // The scan count comes from sliceThickness, so every other per-scan array must be at
            // least as long.
            for (int i = 0; i < standard.sliceThickness.Length; i++)
            {
                settings.ctScans.Add(new ctSettings.ctScan());
                settings.ctScans[i].sliceThickness = standard.sliceThickness[i];
                settings.ctScans[i].sliceInterval = standard.sliceInterval[i];
                settings.ctScans[i].kvp = standard.kvp[i];
                settings.ctScans[i].ma = standard.ma[i];
                settings.ctScans[i].doseMod = standard.doseMod[i];
                settings.ctScans[i].tableOut = standard.tableOut[i];
                settings.ctScans[i].startPos = standard.startPos[i];
                settings.ctScans[i].endPos = standard.endPos[i];
                settings.ctScans[i].sliceStart = standard.sliceStart[i];
                settings.ctScans[i].sliceEnd = standard.sliceEnd[i];
                settings.ctScans[i].maxImages = standard.maxImages[i];
                settings.ctScans[i].reverseImages = standard.reverseImages[i];
                settings.ctScans[i].instructions = standard.instructions[i];
                settings.ctScans[i].comments = standard.comments[i];
            }

            takeCT = true;
        }
    }

    public override void goldOff()
    {
    }
}
