/*
 * Runs the C-arm exposure cycle on a takeXray component. prepStage moves from 1 to 2 after
 * timeToPrep seconds, and xRayGo starts an exposure only at stage 2 or stops one already running.
 * While running, mode 1 renders every frame; other modes render once after xRayLength seconds and
 * reset. Each render sets firstPass's clip values, runs takeXray's xRay and xRayMask, then blits
 * xRayTex3 into xRayTex4 through the final material, with noise taken from mas.
 */
using UnityEngine;
using Quavoro.Score;

public class takeCArmXray : MonoBehaviour
{
    [HideInInspector]
    public takeXray xRayScript;
    [HideInInspector]
    public bool cArmGoing;
    
    // Start is called before the first frame update
    void Start()
    {
        xRayScript = GetComponent<takeXray>();
        // Starts xRayTex4 black so no earlier image shows before the first exposure.
        clearXray();   
    }

    // Update is called once per frame
    void Update()
    {
        if (xRayScript.prepStage == 1)
        {
            xRayScript.prepTimer += Time.deltaTime;
            if (xRayScript.prepTimer >= xRayScript.timeToPrep)
            {
                xRayScript.prepStage = 2;
                xRayScript.prepTimer = 0;
            }
        }

        if (cArmGoing)
        {
            // prepTimer is reused here to time the exposure.
            xRayScript.prepTimer += Time.deltaTime;

            // Resetting the timer every frame means mode 1 never reaches xRayLength; it keeps
            // rendering until xRayGo is called again.
            if (cArmSettings.Instance().mode == 1)
            {
                screen();
                xRayScript.prepTimer = 0;
            }
            else if (xRayScript.prepTimer >= xRayScript.xRayLength)
            {
                pulse();
                cArmGoing = false;
                xRayScript.prepTimer = 0;
                // Back to stage 0, so a new exposure needs the prep stages again.
                xRayScript.prepStage = 0;
                if (QuavoroScore.Instance) { QuavoroScore.Instance.ShowScore(); }
            }
        }
    }

    public void xRayGo()
    {
        if (cArmGoing)
        {
            cArmGoing = false;
            xRayScript.prepStage = 0;
            xRayScript.prepTimer = 0;
        } else
        {
            // Outside stage 2 the call does nothing.
            if (xRayScript.prepStage == 2)
            {
                cArmGoing = true;
                // The sound plays only in mode 0. Mode 1 shows the score when it starts, while
                // other modes show it when the exposure ends.
                if (cArmSettings.Instance().mode == 0)
                {
                    xRayScript.GetComponent<AudioSource>().Play();
                }
                if (cArmSettings.Instance().mode == 1)
                {
                    if (QuavoroScore.Instance) { QuavoroScore.Instance.ShowScore(); }
                }
            }
        }
    }

    /// <summary>
    /// Cancels any exposure and returns to stage 0; it does not start the prep timer.
    /// </summary>
    public void carmPrep()
    {
        cArmGoing = false;
        xRayScript.prepStage = 0;
        xRayScript.prepTimer = 0;
    }

    public void screen()
    {
        prepCArm();
        xRayScript.xRay();
        xRayScript.xRayMask();
        cArmFinalXray();
    }

    public void pulse()
    {
        prepCArm();
        xRayScript.xRay();
        xRayScript.xRayMask();
        cArmFinalXray();
    }

    void prepCArm()
    {
        xRayScript.firstPass.SetFloat("_clipYvalue", -20);
        xRayScript.firstPass.SetFloat("_clipXvalue", -20);
    }

    void cArmFinalXray()
    {
        // Both noise values come from curves evaluated at mas, so the image noise follows the mas
        // setting.
        xRayScript.xRayFinalMaterial.SetFloat("_noiseTile", xRayScript.noiseTileCurve.Evaluate(cArmSettings.Instance().mas));
        xRayScript.xRayFinalMaterial.SetFloat("_noiseFade", xRayScript.noiseFadeCurve.Evaluate(cArmSettings.Instance().mas));

        Graphics.Blit(xRayScript.xRayTex3, xRayScript.xRayTex4, xRayScript.xRayFinalMaterial);
    }

    void clearXray()
    {
        // Clears both depth and colour of xRayTex4 to black, then sets the render target back to
        // null.
        Graphics.SetRenderTarget(xRayScript.xRayTex4);
        GL.Clear(true, true, Color.black);
        Graphics.SetRenderTarget(null);
    }
}
