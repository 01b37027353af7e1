/*
 * Once a scan has been taken and selected, copies the displayed scan's comments from the
 * ctSettings singleton into this Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ctCommentsText : MonoBehaviour
{
    private Text commentsText;
    private ctSettings settings;
    private ctSettingsManager manager;

    void Start()
    {
        commentsText = GetComponent<Text>();
        settings = ctSettings.Instance();
        manager = ctSettingsManager.Instance();
    }

    // Update is called once per frame
    void Update()
    {
        // Otherwise the text is left as it was, so the last comments stay on screen.
        if (manager.scanTaken && manager.selectedScan > -1 && settings.ctScans[manager.selectedScan] != null)
        {
            commentsText.text = settings.ctScans[manager.displayedScan].comments;
        }
    }
}
