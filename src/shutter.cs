/*
 * Maps a dial's outValue to a scale on x, or on z when xAxis is false. It then maps that scale
 * back and writes it to the dial when it differs.
 */
using UnityEngine;

public class shutter : MonoBehaviour
{
    public controllerDial dial;
    public float maxScale = 1;
    public float minScale;
    public bool xAxis;
    Vector3 startScale;
    // Use this for initialization
    void Start()
    {
        // Keeps the starting scale for the two axes that are not driven.
        startScale = transform.localScale;
    }

    // Update is called once per frame
    public void Update()
    {
        float value = dial.outValue;
        value = valueOperators.setRange(value, minScale, maxScale, 0, 1);
        Vector3 temp;
        if (xAxis)
        {
            temp = new Vector3(value, startScale.y, startScale.z);
        }
        else
        {
            temp = new Vector3(startScale.x, startScale.y, value);
        }
        transform.localScale = temp;

        float outVal = value;
        // The scale is mapped back to dial range and written only when it differs, so an equal
        // value leaves the dial untouched.
        outVal = valueOperators.setRange(outVal, 0, 1, minScale, maxScale);
        if (outVal != dial.outValue)
        {
            dial.outValue = outVal;
        }

    }
}
