/*
 * Every frame, hides all objects in toHide while placeObject.placing is set and shows them again
 * when it is clear.
 */
using UnityEngine;

public class hideWhilePlacing : MonoBehaviour
{

    public GameObject[] toHide;

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so it overrides any other script that changes these objects'
        // active state.
        if (placeObject.placing)
        {
            foreach (GameObject g in toHide)
            {
                g.SetActive(false);
            }
        } else
        {
            foreach (GameObject g in toHide)
            {
                g.SetActive(true);
            }
        }
    }
}
