using UnityEngine;
using UnityEngine.UI;

public class optionWithSub : MonoBehaviour
{
    public GameObject subPanel;

    private void Awake()
    {
        // Hidden at load. subPanel must be assigned or Awake throws.
        subPanel.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
