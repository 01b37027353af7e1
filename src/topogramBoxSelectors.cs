/*
 * Routes a click on a topogram box to one of two selections. With standard set, it updates the
 * standards panel's selectedScan and refreshes its texts at once. Otherwise it updates the
 * settings manager's selectedScan.
 */
using UnityEngine;

public class topogramBoxSelectors : MonoBehaviour
{
    private topogramBox box;
    private ctSettingsManager manager;
    private standardsUI standardUI;
    public bool standard;

    // Start is called before the first frame update
    void Start()
    {
        manager = ctSettingsManager.Instance();
        standardUI = standardsUI.Instance();
        box = GetComponentInParent<topogramBox>();
    }

    public void clicked()
    {
        if (standard)
        {
            standardUI.selectedScan = box.scanId;
            standardUI.updateTexts();
        }
        else
        {
            manager.selectedScan = box.scanId;
        }
    }
}
