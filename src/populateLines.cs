using UnityEngine;

/// <summary>
/// Copies the world positions of the point transforms into the placeObject line each frame, so the
/// guide line follows moving markers.
/// </summary>
public class populateLines : MonoBehaviour
{
    placeObject place;
    public Transform[] points;

    // Start is called before the first frame update
    void Start()
    {
        place = GetComponent<placeObject>();
    }

    // Update is called once per frame
    void Update()
    {
        // points must have at least as many entries as linePoints.
        for (int i = 0; i < place.linePoints.Length; i++)
        {
            place.linePoints[i] = points[i].position;
        }
    }
}
