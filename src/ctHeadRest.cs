/*
 * Every frame, gives the head rest transMat when the main camera is one of transparentCameras and
 * opaqueMat otherwise. Because the check runs each frame, a change of main camera shows on the
 * next frame.
 */
using UnityEngine;

public class ctHeadRest : MonoBehaviour {

    public Camera[] transparentCameras;
    public Material opaqueMat;
    public Material transMat;

    Renderer rend;
	// Use this for initialization
	void Start () {
        rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {

        bool trans = false;
        for(int i=0;i<transparentCameras.Length;i++)
        {
            if(transparentCameras[i]==Camera.main)
            {
                trans = true;
            }
        }
        if(trans)
        {
            rend.sharedMaterial = transMat;
        }
        else
        {
            rend.sharedMaterial = opaqueMat;
        }
        


    }
}
