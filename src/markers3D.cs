/*
 * Copies each marker's settings onto a 3D object every frame. markerIDs choose the parent: 0 the
 * stand square, 1 the table or free square, anything else this object. markerPositions map onto a
 * square from -5 to 5, and markerRotations set the spin.
 */
using UnityEngine;

public class markers3D : MonoBehaviour
{
    public GameObject L;
    public GameObject R;
    public GameObject LReverse;
    public GameObject RReverse;

    public GameObject[] markers;
    public GameObject standSquare;
    public GameObject tableSquare;
    public GameObject freeSquare;

    public GameObject freeReceiver;

    const float squareSize = 0.5f;

    public xRaySettings xRay;

    Vector3[] scales;

    // Use this for initialization
    void Start()
    {
        // Initial scales are stored because reparenting with world position kept can change
        // localScale; they are restored after each move.
        scales = new Vector3[markers.Length];
        for (int i = 0; i < markers.Length; i++)
        {
            scales[i] = markers[i].transform.localScale;
        }
    }

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < markers.Length; i++)
        {
            // Markers are indexed by slot, so the xRay arrays need at least as many entries as
            // markers.
            if (xRay.markerIDs[i] == 0)
            {
                markers[i].transform.SetParent(standSquare.transform);
            }
            else if (xRay.markerIDs[i] == 1)
            {
                if (freeReceiver.activeSelf)
                {
                    // Passing false keeps the local values; the position, rotation and scale are
                    // set below anyway.
                    markers[i].transform.SetParent(freeSquare.transform, false);
                }
                else
                {
                    markers[i].transform.SetParent(tableSquare.transform);
                }
            }
            else
            {
                markers[i].transform.SetParent(transform, false);
            }

            // Maps the 0–1 fraction to -5..5, with y flipped: x 0.25 gives -2.5 and y 0 gives 5.
            float xPos = Mathf.Lerp(-5f, 5f, xRay.markerPositions[i].x);
            float yPos = Mathf.Lerp(5f, -5f, xRay.markerPositions[i].y);

            // Panel y goes to local x and panel x goes to local z, at a height of 0.1.
            markers[i].transform.localPosition = new Vector3(yPos, 0.1f, xPos);
            markers[i].transform.localRotation = Quaternion.Euler(new Vector3(90, 270, xRay.markerRotations[i]));
            markers[i].transform.localScale = scales[i];
        }
    }
}
