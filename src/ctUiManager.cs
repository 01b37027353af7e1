/*
 * Each frame, copies the shared CT settings singleton into the inherited toggle groups, toggles,
 * dropdown and input, so the UI shows the stored values rather than holding its own state. Boolean
 * settings become a group index of 0 or 1. The per-scan controls are filled only while the
 * settings manager's selected scan indexes an existing scan.
 */
using UnityEngine;
using UnityEngine.UI;

public class ctUiManager : uiManager
{
    private ctSettings settings;
    ctSettingsManager manager;
    // Start is called before the first frame update
    void Start()
    {
        settings = ctSettings.Instance();
        manager = ctSettingsManager.Instance();
    }

    // Update is called once per frame
    void Update()
    {
        updateGui();
    }

    private void updateGui()
    {
        int angleToSet = 0;
        if (settings.tableAngle)
        {
            angleToSet = 1;
        }
        setToggleGroup(0, angleToSet);

        int dirToSet = 0;
        if (settings.tableDir)
        {
            dirToSet = 1;
        }
        setToggleGroup(1, dirToSet);
        setToggleGroup(2, settings.tableDist);

        // A selectedScan of -1, or one at or past the end of ctScans, leaves the per-scan controls
        // showing whatever they last held.
        if (settings.ctScans.Count > 0 && manager.selectedScan > -1 && manager.selectedScan < settings.ctScans.Count)
        {
            toggles[0].isOn = settings.ctScans[manager.selectedScan].doseMod;
            toggles[1].isOn = settings.ctScans[manager.selectedScan].reverseImages;
            int outInToSet = 0;
            if (settings.ctScans[manager.selectedScan].tableOut)
            {
                outInToSet = 1;
            }
            setToggleGroup(3, outInToSet);
            dropDowns[0].value = settings.ctScans[manager.selectedScan].instructions;
            uiUpdaters.updateInput(inputs[0], settings.ctScans[manager.selectedScan].comments);
        }
    }
}
