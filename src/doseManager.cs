/*
 * Drives the CT contrast-injection panel: each frame it shows dose, rate, elapsed duration and
 * remaining dose from the shared ctSettings, and button callbacks change those values. The *Add
 * methods take single steps on a click and the *Hold methods are called while a button is held;
 * holdDown counts press time and, after holdTime, switches to a continuous change that ends on
 * mouse release. startContrast and stopContrast run and reset the duration timer, and the
 * correct-time display and its hold change run only in mode 2.
 */
using UnityEngine;
using UnityEngine.UI;
using Quavoro.Language;

public class doseManager : MonoBehaviour
{
    /// <summary>
    /// Clamp limits for dose and dose-rate edits; doseMax is also passed to setRange for the bar
    /// height.
    /// </summary>
    public float doseMin = 20;
    public float doseMax = 200;
    public float doseRateMin = 1;
    public float doseRateMax = 5;

    public Text doseText;
    public Text doseRateText;
    public Text durationText;
    public Text doseCounterText;
    public Text doseCorrectTimeText;
    public RectTransform doseColour;
    public Text loadContrastButtonText;
    /// <summary>
    /// Full bar size, captured in Start; the bar's height is scaled from it.
    /// </summary>
    private Vector2 doseColourSize;

    [HideInInspector]
    public bool contrastOn = false;
    [HideInInspector]
    public float countDown = 0.0f;
    /// <summary>
    /// One hold state is shared by every button and cleared on left mouse release.
    /// </summary>
    bool hold = false;
    float holdTimer = 0;
    float speed = 0;
    const float holdTime = 0.5f;
    bool correctTimeHoldToggle = false;
    float correctTimeHoldSpeed = 0;

    ctSettings settings;

    void Start()
    {
        doseColourSize = doseColour.sizeDelta;
        settings = ctSettings.Instance();
    }

    void Update()
    {
        doseText.text = Mathf.RoundToInt(settings.dose).ToString();
        doseRateText.text = settings.doseRate.ToString("0.0");
        // Remaining fraction: duration divided by the total injection time, dose / doseRate. E.g.
        // dose 100 at rate 4 gives 25 s, so at 10 s countDown is 0.6 and the counter shows 60.
        countDown = 1 - (settings.duration / (settings.dose / settings.doseRate));
        countDown = Mathf.Clamp01(countDown);
        doseCounterText.text = Mathf.RoundToInt(countDown * settings.dose).ToString();
        string mins = Mathf.Floor(settings.duration / 60).ToString("00");
        string seconds = Mathf.Floor(settings.duration % 60).ToString("00");
        durationText.text = mins + ":" + seconds;
        // Height is the setRange result for the dose times the remaining fraction, so the bar
        // empties as the injection runs.
        doseColour.sizeDelta = new Vector2(doseColourSize.x, valueOperators.setRange(settings.dose, 0, doseColourSize.y, 0, doseMax) * countDown);

        // Duration advances only while contrast runs; the values shown above use the duration from
        // before this frame's step.
        if (contrastOn)
        {
            settings.duration += Time.deltaTime;
        }

        if (settings.doseLoaded)
        {
            doseText.enabled = true;
            doseRateText.enabled = true;
            durationText.enabled = true;
            doseCounterText.enabled = true;
            doseColour.gameObject.SetActive(true);

            loadContrastButtonText.text = LanguageManager.Instance.GetTranslation("Unload Contrast");
        }
        else
        {
            doseText.enabled = false;
            doseRateText.enabled = false;
            durationText.enabled = false;
            doseCounterText.enabled = false;
            doseColour.gameObject.SetActive(false);

            loadContrastButtonText.text = LanguageManager.Instance.GetTranslation("Load Contrast");
        }

        // Releasing the mouse ends any hold, so the next press starts with single steps again.
        if (Input.GetMouseButtonUp(0)) {
            correctTimeHoldToggle = false; 
            hold = false;
            holdTimer = 0;
        }

        // Shift makes every hold change three times faster.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
            speed = 3;
        } else { speed = 1; }

        if (modes.mode == 2)
        {
            string mins2 = Mathf.Floor(settings.correctTime / 60).ToString("00");
            string seconds2 = Mathf.Floor(settings.correctTime % 60).ToString("00");
            doseCorrectTimeText.text = mins2 + ":" + seconds2; 

            // The correct-time hold timer ticks here, every frame a time button is pressed, rather
            // than from a button hold callback.
            if (correctTimeHoldToggle) { holdDown(); }
            if (hold && correctTimeHoldToggle) { 
                // correctTimeHoldSpeed carries the button's direction, so a hold moves correct
                // time by one second per second (three with Shift), kept between 0 and 1800
                // seconds.
                settings.correctTime += Time.deltaTime * speed * correctTimeHoldSpeed;
                settings.correctTime = Mathf.Clamp(settings.correctTime, 0, 1800);
            }
        }
        
    }

    public void startContrast()
    {
        contrastOn = true;
        settings.duration = 0;
    }

    public void stopContrast()
    {
        contrastOn = false;
        settings.duration = 0;
    }

    void loadContrast()
    {
        settings.doseLoaded = true;
    }

    void unloadContrast()
    {
        settings.doseLoaded = false;
    }

    public void toggleContrast()
    {
        if (settings.doseLoaded)
        {
            unloadContrast();
        }
        else
        {
            loadContrast();
        }
    }

    /// <summary>
    /// Accumulates press time each call; once it reaches 0.5 s, hold becomes true and stays so
    /// until mouse release.
    /// </summary>
    public void holdDown()
    {
        holdTimer += Time.deltaTime;
        if (holdTimer >= holdTime)
        {
            hold = true;
        }
    }

    /// <summary>
    /// Steps by 1 times direction, clamped to the dose limits, and is skipped while hold is set.
    /// </summary>
    public void doseAdd(float direction)
    {
        if (!hold)
        {
            settings.dose += 1 * direction;
            settings.dose = Mathf.Clamp(settings.dose, doseMin, doseMax);
        }
    }

    public void doseHold(float direction)
    {
        holdDown();
        if (hold)
        {
            // Changes 5 units per second while held, 15 with Shift.
            settings.dose += Time.deltaTime * speed * direction * 5;
            settings.dose = Mathf.Clamp(settings.dose, doseMin, doseMax);
        }
    }
    
    public void doseRateAdd(float direction)
    {
        if (!hold)
        {
            // Each click moves the rate by 0.1 times direction.
            settings.doseRate += 1 * direction * 0.1f;
            settings.doseRate = Mathf.Clamp(settings.doseRate, doseRateMin, doseRateMax);
        }
    }

    public void doseRateHold(float direction)
    {
        holdDown();
        if (hold)
        {
            // Changes 1 unit per second while held, 3 with Shift.
            settings.doseRate += Time.deltaTime * speed * direction;
            settings.doseRate = Mathf.Clamp(settings.doseRate, doseRateMin, doseRateMax);
        }
    }
    
    /// <summary>
    /// Unlike the dose steps, this step is not clamped; the 0 to 1800 range is applied only during
    /// a hold in mode 2.
    /// </summary>
    public void correctTimeAdd(float direction)
    {
        if (!hold)
        {
            settings.correctTime += 1 * direction;
        }
    }
   
    /// <summary>
    /// Only records the request and direction; Update, in mode 2, times the hold and applies the
    /// change each frame.
    /// </summary>
    public void correctTimeHold(float direction)
    {
        correctTimeHoldToggle = true; 
        correctTimeHoldSpeed = direction;
        
    }
}
