/*
 * Turns button and drag input into changes on the shared cArmSettings. Drag handlers add
 * Time.deltaTime times speed/8 to a setting on each call, then clamp or wrap it. Flip calls toggle
 * booleans. Resets either set a value directly or run a valueLerp coroutine back to zero. Update
 * copies each running lerp's output into its setting, which ties lerps 0, 1 and 2 to shutter
 * position, shutter rotation and iris. Prep and expose go through the takeCArmXray on the same
 * GameObject, and copyImage blits the live X-ray texture into a second one.
 */
using UnityEngine;
using UnityEngine.UI;

public class cArmControls : xRayControls
{
    public RenderTexture xrayTex;
    public RenderTexture xrayCopy;

    takeCArmXray cxRay;
    cArmSettings cArm;
    valueLerp[] lerps;
    public patientControl patient;
    public goldPatient patientGold;

    void Start()
    {
        patient.loadInitialPosition(0);
        patientGold.moveInstantly = true;
        cxRay = GetComponent<takeCArmXray>();
        base.Start();
        cArm = cArmSettings.Instance();

        lerps = new valueLerp[3];
        for (int i = 0; i < lerps.Length; i++)
        {
            lerps[i] = new valueLerp();
        }

        // Clears the copy target to black so the copy panel shows black until copyImage first
        // fills it.
        Graphics.SetRenderTarget(xrayCopy);
        GL.Clear(true, true, Color.black);
        Graphics.SetRenderTarget(null);
    }

    void Update()
    {
        base.Update();
        // While a reset lerp runs, its output overwrites the setting every frame, so a manual drag
        // on that value does not stick until the lerp finishes.
        if (lerps[0].lerping)
        {
            cArm.shutterPos = lerps[0].outValue;
        }
        if (lerps[1].lerping)
        {
            cArm.shutterRot = lerps[1].outValue;
        }
        if (lerps[2].lerping)
        {
            cArm.iris = lerps[2].outValue;
        }
    }

    //ZOOM-------------------------------------------------------------------
    public void zoom()
    {
        // Cycles 0, 1, 2, 0; bodyText uses the value to index zoomTexts.
        cArm.zoom += 1;

        if (cArm.zoom > 2)
        {
            cArm.zoom = 0;
        }
    }

    public void mode(int mode)
    {
        cArm.mode = mode;
    }

    public void rotate(float speed)
    {
        // At speed 1 and 60 fps this adds about 0.0021 per frame, so one full turn from 0 to 1
        // takes 8 seconds. Leaving the range jumps to the other end instead of clamping.
        cArm.imageRot += Time.deltaTime * (speed/8f);
        if (cArm.imageRot < 0)
        {
            cArm.imageRot = 1f;
            return;
        }        
        if (cArm.imageRot > 1)
        {
            cArm.imageRot = 0f;
            return;
        }
    }

    public void resetRotation()
    {
        cArm.imageRot = 0;
    }
    
    public void flipH()
    {
        cArm.imageFlipH = !cArm.imageFlipH;
    }
    public void flipV()
    {
        cArm.imageFlipV = !cArm.imageFlipV;
    }

    public void copyImage()
    {
        Graphics.Blit(xrayTex, xrayCopy);
    }

    public void moveShutters(float speed)
    {
        // Uses the same speed/8-per-second rate as rotate, but clamps to 0..1 instead of wrapping.
        cArm.shutterPos += Time.deltaTime * (speed / 8f);
        cArm.shutterPos = Mathf.Clamp01(cArm.shutterPos);
    }
    public void resetShutters()
    {
        // Eases from the current position back to 0 through lerps[0]; Update applies the value
        // each frame.
        StartCoroutine(lerps[0].lerpV(cArm.shutterPos, 0));
    }

    public void rotateShutters(float speed)
    {
        cArm.shutterRot += Time.deltaTime * (speed / 8f);
        // Clamped to -1..1; displayCarmXray turns this into up to 90 degrees either way.
        cArm.shutterRot = Mathf.Clamp(cArm.shutterRot, -1, 1);
    }
    public void resetRotationShutter()
    {
        StartCoroutine(lerps[1].lerpV(cArm.shutterRot, 0));
    }

    public void iris(float speed)
    {
        cArm.iris += Time.deltaTime * (speed / 8f);
        cArm.iris = Mathf.Clamp01(cArm.iris);
    }
    public void resetIris()
    {
        StartCoroutine(lerps[2].lerpV(cArm.iris, 0));
    }

    public void brightness(float speed)
    {
        cArm.imageBrightness += Time.deltaTime * (speed / 8f);
        // Clamped to -1..1, which displayCarmXray shows as 0% to 200%.
        cArm.imageBrightness = Mathf.Clamp(cArm.imageBrightness, -1, 1);
    }
    public void resetBrightness()
    {
        cArm.imageBrightness = 0;
    }

    public void prep()
    {
        cxRay.xRayScript.prepXray();
    }

    public void expose()
    {
        cxRay.xRayGo();
    }

    public void toggleLegSection()
    {
        if (cArm.legSection) cArm.legSection = false;
        else cArm.legSection = true;
    }

    public void toggleFootSection()
    {
        if (cArm.footSection) cArm.footSection = false;
        else cArm.footSection = true;
    }

    public void toggleHeadSection()
    {
        if (cArm.headSection) cArm.headSection = false;
        else cArm.headSection = true;
    }

    #region Singleton

    private static cArmControls controls;

    /// <summary>
    /// Finds the scene's cArmControls once and caches it; logs an error and returns null when none
    /// is active.
    /// </summary>
    public static cArmControls Instance()
    {
        if (!controls)
        {
            controls = FindObjectOfType(typeof(cArmControls)) as cArmControls;
            if (!controls)
                Debug.LogError("There needs to be one active cArmControls script on a GameObject in your scene.");
        }

        return controls;
    }

    #endregion
}
