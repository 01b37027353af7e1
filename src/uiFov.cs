/*
 * Shrinks the field-of-view image to match the displayed scan's box width, and hides it until a
 * scan has been taken.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiFov : MonoBehaviour
{
    private ctSettingsManager manager;
    ctSettings settings;
    RectTransform rectT;
    Vector2 size;
    RawImage image;
    // Start is called before the first frame update
    void Start()
    {
        manager = ctSettingsManager.Instance();
        settings = ctSettings.Instance();
        rectT = GetComponent<RectTransform>();
        size = rectT.sizeDelta;
        image = GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
        // With no scans, size and visibility are left as they were.
        if (ctSettings.Instance().ctScans.Count < 1)
        {
            return;
        }
        if (manager.scanTaken)
        {
            // The nearer horizontal edge sets the size: startPos.x 0.2 and endPos.x 0.9 give
            // min(0.2, 0.1) = 0.1, so the image scales by 1 - 0.2 = 0.8.
            float modif = 1f-(Mathf.Min(settings.ctScans[manager.displayedScan].startPos.x, (1 - settings.ctScans[manager.displayedScan].endPos.x)) * 2);
            rectT.sizeDelta = size * modif;
            image.enabled = true;
        }
        else
        {
            rectT.sizeDelta = size;
            image.enabled = false;
        }
    }
}
