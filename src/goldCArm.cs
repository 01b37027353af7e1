/*
 * Swaps the shared C-arm settings for a stored gold-standard set and back, firing an x-ray after
 * each swap. goldOn saves every cArmSettings value it is about to change into private fields,
 * writes cGold's values over them and sets takeXray. Update then waits until the base class's
 * elapsedTime / moveTime reaches 1 and starts a coroutine that pulses cArmXray two end-of-frame
 * waits later. goldOff writes the saved values back and sets takeOrigXray, which Update counts
 * down so the pulse comes on its third call. goldOn must run before goldOff, or goldOff writes the
 * fields' default values into the settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class goldCArm : showGold
{

    /// <summary>
    /// Source of the gold-standard values that goldOn copies into cArmSettings.
    /// </summary>
    public cArmStandard cGold;

    public takeCArmXray cArmXray;

    /// <summary>
    /// Snapshot of the user's settings taken at the start of goldOn, one field per value goldOn
    /// overwrites, so goldOff can put them back.
    /// </summary>
    private float kvp;
    private float mas;
    private int mode;
    private float surgeonPosition;
    private int zoom;
    private float shutterPos;
    private float shutterRot;
    private float iris;
    private bool imageFlipH;
    private bool imageFlipV;
    private float imageRot;
    private float imageBrightness;
    private bool headSection;
    private bool legSection;
    private bool footSection;

    private bool takeXray;
    private bool takeOrigXray;
    private float xRayDelay;

    // Update is called once per frame
    void Update()
    {
        // Clearing takeXray in the same frame means each goldOn starts exactly one coroutine.
        if (takeXray && elapsedTime / moveTime >= 1)
        {
            StartCoroutine(takeGoldXray());
            takeXray = false;
        }

        if (takeOrigXray)
        {
            // Counts Update calls, not seconds: xRayDelay goes 1, 2, 3 and the pulse fires on the
            // third call.
            xRayDelay += 1;
            if (xRayDelay > 2)
            {
                cArmXray.pulse();
                takeOrigXray = false;
            }
        }
    }

    /// <summary>
    /// The two end-of-frame waits let the new settings take effect on screen before the image is
    /// taken.
    /// </summary>
    IEnumerator takeGoldXray()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        cArmXray.pulse();
    }

    public override void GoldOnInstant()
    {
        goldOn();
    }

    public override void goldOn()
    {
        // The capture has to come before the overwrite below; swapping the two blocks would save
        // the gold values instead of the user's.
        kvp = cArmSettings.Instance().kvp;
        mas = cArmSettings.Instance().mas;
        mode = cArmSettings.Instance().mode;
        surgeonPosition = cArmSettings.Instance().surgeonPosition;
        zoom = cArmSettings.Instance().zoom;
        shutterPos = cArmSettings.Instance().shutterPos;
        shutterRot = cArmSettings.Instance().shutterRot;
        iris = cArmSettings.Instance().iris;
        imageFlipH = cArmSettings.Instance().imageFlipH;
        imageFlipV = cArmSettings.Instance().imageFlipV;
        imageRot = cArmSettings.Instance().imageRot;
        imageBrightness = cArmSettings.Instance().imageBrightness;
        headSection = cArmSettings.Instance().headSection;
        legSection = cArmSettings.Instance().legSection;
        footSection = cArmSettings.Instance().footSection;

        cArmSettings.Instance().kvp = cGold.kvp;
        cArmSettings.Instance().mas = cGold.mas;
        cArmSettings.Instance().mode = cGold.mode;
        cArmSettings.Instance().surgeonPosition = cGold.surgeonPosition;
        cArmSettings.Instance().zoom = cGold.zoom;
        cArmSettings.Instance().shutterPos = cGold.shutterPos;
        cArmSettings.Instance().shutterRot = cGold.shutterRot;
        cArmSettings.Instance().iris = cGold.iris;
        cArmSettings.Instance().imageFlipH = cGold.imageFlipH;
        cArmSettings.Instance().imageFlipV = cGold.imageFlipV;
        cArmSettings.Instance().imageRot = cGold.imageRot;
        cArmSettings.Instance().imageBrightness = cGold.imageBrightness;
        cArmSettings.Instance().headSection = cGold.headSection;
        cArmSettings.Instance().legSection = cGold.legSection;
        cArmSettings.Instance().footSection = cGold.footSection;

        takeXray = true;
    }

    public override void goldOff()
    {
        cArmSettings.Instance().kvp = kvp;
        cArmSettings.Instance().mas = mas;
        cArmSettings.Instance().mode = mode;
        cArmSettings.Instance().surgeonPosition = surgeonPosition;
        cArmSettings.Instance().zoom = zoom;
        cArmSettings.Instance().shutterPos = shutterPos;
        cArmSettings.Instance().shutterRot = shutterRot;
        cArmSettings.Instance().iris = iris;
        cArmSettings.Instance().imageFlipH = imageFlipH;
        cArmSettings.Instance().imageFlipV = imageFlipV;
        cArmSettings.Instance().imageRot = imageRot;
        cArmSettings.Instance().imageBrightness = imageBrightness;
        cArmSettings.Instance().headSection = headSection;
        cArmSettings.Instance().legSection = legSection;
        cArmSettings.Instance().footSection = footSection;

        // Resetting xRayDelay gives every goldOff the full three-call wait.
        takeOrigXray = true;
        xRayDelay = 0;
    }
}
