/*
 * Moves this object vertically with a handle, scaled by multiplier, keeping its own x and z.
 */
using UnityEngine;

public class machineSliders : MonoBehaviour
{

    public GameObject handle;
    public float multiplier = 1/3f;

    public float maxY;

    float handleYmax;

    Vector3 startPos;
    // Use this for initialization
    void Start()
    {
        handleYmax = handle.GetComponent<machinePart>().posMax.y;
        startPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // The handle's offset from its posMax.y is scaled. With multiplier 1/3, a handle 0.3 below
        // its max puts this object at maxY - 0.1.
        float val = (handle.transform.localPosition.y - handleYmax) * multiplier;
        transform.localPosition = new Vector3(startPos.x, val + maxY, startPos.z);
    }
}
