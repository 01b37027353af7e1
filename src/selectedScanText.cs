using UnityEngine;
using UnityEngine.UI;

public class selectedScanText : MonoBehaviour
{
    ctSettingsManager manager;
    Text text;
    // Start is called before the first frame update
    void Start()
    {
        manager = ctSettingsManager.Instance();
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Shown 1-based; -1 means none selected.
        if (manager.selectedScan > -1)
        {
            text.text = "Scan Number " + (manager.selectedScan + 1).ToString();
        }
        else
        {
            text.text = "No scan selected";
        }
    }
}
