/*
 * Moves a slider along its local x axis to follow the x position of the rails part. It hides the
 * slider and arrow while the mapped value is at or below cutoff.
 */
using UnityEngine;
using Quavoro;

public class GuiRoofMeasure : MonoBehaviour
{
    public machinePart rails;
    public GameObject slider;

    public GameObject arrow;


    public float oldMin;
    public float oldMax;
    public float newMin;
    public float newMax;

    public float cutoff;

    Vector3 startPos;

    // Use this for initialization
    void Start()
    {
        // Keeps the slider's starting y and z, so Update only ever changes x.
        startPos = slider.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        float value = valueOperators.setRange(rails.transform.localPosition.x, newMin, newMax, oldMin, oldMax);
        slider.transform.localPosition = new Vector3(value, startPos.y, startPos.z);
        // The cutoff is compared with the mapped slider value, not with the raw rail position.
        if (value <= cutoff)
        {
            slider.SetActive(false);
            arrow.SetActive(false);
        }
        else
        {
            slider.SetActive(true);
            arrow.SetActive(true);
        }
    }
}
