/*
 * Swaps the x-ray settings and two dial values for the ones stored on the gold-standard object,
 * then takes an x-ray. goldOff puts the saved user values back and takes another. goldOn saves the
 * current values into private fields before overwriting them, so goldOff restores those saved
 * fields. Both exposures are deferred through flags checked in Update. The gold exposure waits
 * until the base move completes and then two end-of-frame yields. The restore exposure waits a few
 * frames.
 */
using UnityEngine;

public class goldXray : showGold
{
    xRayStandard xRayGold;

    float kvp;
    float mas;
    int mode;
    Vector2[] markerPositions;
    int[] markerIDs;
    float[] markerRotations;

    float dialValue1;
    float dialValue2;

    bool takeXray;
    bool takeOrigXray;
    float xRayDelay;

    new private void Awake()
    {
        base.Awake();

        // Casts the base gold reference; an object that is not an xRayStandard makes this cast
        // throw.
        xRayGold = (xRayStandard)gold;
    }

    void Update()
    {
        if (takeXray)
        {
            // Starts the exposure once elapsedTime / moveTime reaches 1; clearing the flag keeps
            // it to a single start.
            if (elapsedTime / moveTime >= 1)
            {
                StartCoroutine(takeGoldXray());
                takeXray = false;
            }
        }

        if (takeOrigXray)
        {
            // Counts frames from the 0 set in goldOff: the counter goes 1, 2, 3, so the exposure
            // fires on the third Update.
            xRayDelay++;
            if (xRayDelay > 2)
            {
                xRayGold.settings.GetComponent<takeXray>().xRayAll();
                takeOrigXray = false;
            }
        }
    }

    System.Collections.IEnumerator takeGoldXray()
    {
        // Two end-of-frame waits push the exposure to the end of the following frame.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        xRayGold.settings.GetComponent<takeXray>().xRayAll();
    }

    public override void GoldOnInstant()
    {
        // The instant variant takes the same deferred path as goldOn.
        goldOn();
    }

    public override void goldOn()
    {
        // Saves the user's current settings and dial values so goldOff can put them back.
        kvp = xRayGold.settings.kvp;
        mas = xRayGold.settings.mas;
        mode = xRayGold.settings.mode;
        markerPositions = xRayGold.settings.markerPositions;
        markerIDs = xRayGold.settings.markerIDs;
        markerRotations = xRayGold.settings.markerRotations;

        dialValue1 = xRayGold.dial1.outValue;
        dialValue2 = xRayGold.dial2.outValue;


        xRayGold.settings.kvp = xRayGold.kvp;
        xRayGold.settings.mas = xRayGold.mas;
        xRayGold.settings.mode = xRayGold.mode;
        xRayGold.settings.markerPositions = xRayGold.markerPositions;
        xRayGold.settings.markerIDs = xRayGold.markerIDs;
        xRayGold.settings.markerRotations = xRayGold.markerRotations;
        xRayGold.dial1.outValue = xRayGold.dialValue1;
        xRayGold.dial2.outValue = xRayGold.dialValue2;

        // Arms the exposure that Update starts once the move completes.
        takeXray = true;
    }

    public override void goldOff()
    {
        xRayGold.settings.kvp = kvp;
        xRayGold.settings.mas = mas;
        xRayGold.settings.mode = mode;
        xRayGold.settings.markerPositions = markerPositions;
        xRayGold.settings.markerIDs = markerIDs;
        xRayGold.settings.markerRotations = markerRotations;
        xRayGold.dial1.outValue = dialValue1;
        xRayGold.dial2.outValue = dialValue2;

        // After restoring, a second exposure is armed and Update counts frames for it from zero.
        takeOrigXray = true;
        xRayDelay = 0;

    }
}
