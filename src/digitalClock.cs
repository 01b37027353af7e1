/*
 * Shows a clock in this Text as hours:minutes, two spaces, then seconds. It shows either the
 * system time or, with random set, a fake time. The fake time starts at a random second below
 * 21600 and advances one second whenever the system second changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class digitalClock : MonoBehaviour
{
    Text text;
    public bool random;
    private float startTime;
    private float lastSecond;

    void Start()
    {
        text = GetComponent<Text>();
        startTime = Random.Range(0, 21600);
    }

    void Update()
    {
        System.DateTime time = System.DateTime.Now;

        string clockText;

        if (random)
        {
            if(time.Second != lastSecond)
            {
                startTime += 1;
                lastSecond = time.Second;
            }
            // Example: startTime 3725 gives 01:02  05.
            float hours = Mathf.Floor(startTime / 3600);
            float minutes = Mathf.Floor((startTime % 3600) / 60);
            float seconds = Mathf.Floor((startTime % 3600) % 60);

            clockText = hours.ToString("00") + ":" + minutes.ToString("00") + "  " + seconds.ToString("00");
        }
        else
        {
            clockText = time.Hour.ToString("00") + ":" + time.Minute.ToString("00") + "  " + time.Second.ToString("00");
        }
        text.text = clockText;


    }
}
