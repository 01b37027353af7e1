using UnityEngine;

/// <summary>
/// Also runs in the editor.
/// </summary>
[ExecuteInEditMode]
public class hFovCamera : MonoBehaviour
{
    public float hSize;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!GetComponent<Camera>().enabled)
        {
            return;
        }
        if (!GetComponent<Camera>().orthographic)
        {
            // Scales vertical FOV by height/width to approximate a fixed horizontal size. For
            // example, 90 at 1920x1080 gives 50.6.
            GetComponent<Camera>().fieldOfView = hSize * Screen.height / Screen.width;
        }
    }
}
