using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the displayed slice and scan 1-based.
/// </summary>
public class sliceNumberText : MonoBehaviour
{
    public Text sliceText;
    public Text scanText;
    private ctSettingsManager manager;

    // Start is called before the first frame update
    void Start()
    {
        manager = ctSettingsManager.Instance();
    }

    // Update is called once per frame
    void Update()
    {
        sliceText.text = (manager.displayedSlice + 1).ToString();
        scanText.text = (manager.displayedScan + 1).ToString();
    }
}
