/*
 * Animates a heart-rate monitor while the patient is in the room: a new random rate is picked
 * every 1.5 seconds and a pulse-strip image scrolls at that rate. The bed's vertical and
 * horizontal offsets from their starting positions are also shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class heartRate : MonoBehaviour
{
    public RawImage image;
    public Text rateText;
    public Text rateText2;
    public Text bedYText;
    public Text bedZText;
    public Transform bedY;
    public Transform bedZ;

    private float rate;

    private float heartRateTimer = 0;
    private float updateTimer = 0;
    public float numPulsesInImage = 6;

    private float bedYStart;
    private float bedZStart;

    void Start()
    {
        if (bedY != null) {
            bedYStart = bedY.localPosition.y;
            bedZStart = bedZ.localPosition.z;
        }
        rate = 65;
    }

    void Update()
    {
        if (patientControl.patientInRoom)
        {
            image.gameObject.SetActive(true);
            rateText.gameObject.SetActive(true);
            rateText2.gameObject.SetActive(true);
            updateTimer += Time.deltaTime;
            // Integer overload of Random.Range, so the rate is 60 to 67, the upper bound excluded.
            if (updateTimer > 1.5f) { rate = Random.Range(60, 68); updateTimer = 0; }
            rateText.text = rate.ToString();
            rateText2.text = rate.ToString();
            // Advances by beats at the current rate: rate/60 pulses a second, one at 60 bpm.
            heartRateTimer += Time.deltaTime * (rate / 60);
            // The strip holds numPulsesInImage beats, and wrapping at that count keeps the UV
            // offset between 0 and 1; e.g. 6 beats at 65 bpm loop about every 5.5 seconds.
            if (heartRateTimer > numPulsesInImage)
            {
                heartRateTimer = 0;
            }
            image.uvRect = new Rect(heartRateTimer / numPulsesInImage, 0, 1, 1);
        }
        else
        {
            image.gameObject.SetActive(false);
            rateText.gameObject.SetActive(false);
            rateText2.gameObject.SetActive(false);
        }

        
        // Offsets are shown in hundredths of a unit, e.g. a rise of 0.35 reads 35; the Z offset is
        // shown without its sign.
        if (bedYText != null) bedYText.text = Mathf.RoundToInt((bedY.localPosition.y - bedYStart) * 100).ToString();
        if (bedZText != null) bedZText.text = Mathf.Abs(Mathf.RoundToInt((bedZ.localPosition.z - bedZStart) * 100)).ToString();
    }
}
