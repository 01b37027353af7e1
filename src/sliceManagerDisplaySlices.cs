using UnityEngine;
using UnityEngine.UI;

public class sliceManagerDisplaySlices : MonoBehaviour {

    RawImage image;
    public ctDataManager ctManager;

	// Use this for initialization
	void Start () {
        // Expects a RawImage on the same object.
        image = GetComponent<RawImage>();
	}
    
	// Update is called once per frame
	void Update ()
    {
	}
}
