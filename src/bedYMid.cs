using UnityEngine;

/// <summary>
/// Maps bedY's height within its own limits onto min..max, so a middle section moves in proportion.
/// </summary>
public class bedYMid : MonoBehaviour
{
    public Transform bedY;
    public float min;
    public float max;
    private float oldMin;
    private float oldMax;
    private Vector3 startPos;



    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
        machinePart part = bedY.GetComponent<machinePart>();
        // Limits are read once at Start. Later changes to bedY limits, such as from bedLimits, are
        // not followed.
        oldMin = part.posMin.y;
        oldMax = part.posMax.y;
    }

    // Update is called once per frame
    void Update()
    {
        float newPos = valueOperators.setRange(bedY.localPosition.y, min, max, oldMin, oldMax);
        transform.localPosition = new Vector3(startPos.x, newPos, startPos.z);
    }
}
