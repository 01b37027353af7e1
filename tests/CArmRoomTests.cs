/*
 * xUnit tests that open room 3 through the EngineTest helpers and drive it with scripted commands
 * (click, hold, wait, key), then check the arm's settings, the readout texts, render-texture
 * pixels and scene objects. Each test begins with Open, which caches the room's cArmSettings
 * instance and its takeCArmXray component. Fill and Pixel write and read render textures through
 * Graphics.Blit and Texture2D.ReadPixels, so a test can tell whether an exposure kept, replaced or
 * cleared an image. Every test ends by checking that EngineHost logged no errors.
 */
using System;
using System.IO;
using Quavoro.Score;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CArmRoomTests : EngineTest
{
    /// <summary>
    /// Both fields are set again by each Open, so after a second Open (as in A5) they refer to the
    /// new room's objects and not the first room's.
    /// </summary>
    cArmSettings arm;
    takeCArmXray cxray;

    void Open()
    {
        OpenRoom(3);
        arm = cArmSettings.Instance();
        cxray = arm.GetComponent<takeCArmXray>();
    }


    /// <summary>
    /// Blit samples the nearest source pixel, so a 2×2 source of one colour fills a render texture
    /// of any size. For example, a 4×4 target reads source index y*2/4*2 + x*2/4, which stays
    /// within 0..3. Blit also leaves rt as RenderTexture.active.
    /// </summary>
    static void Fill(RenderTexture rt, Color c)
    {
        Texture2D t = new Texture2D(2, 2);
        t.SetPixels(new[] { c, c, c, c });
        Graphics.Blit(t, rt);
    }

    /// <summary>
    /// Making rt active is what lets ReadPixels copy from it. Only pixel (0,0), the bottom-left, is
    /// read, which stands for the whole image after a Fill.
    /// </summary>
    static Color Pixel(RenderTexture rt)
    {
        RenderTexture.active = rt;
        Texture2D t = new Texture2D(1, 1);
        t.ReadPixels(new Rect(0, 0, 1, 1), 0, 0);
        return t.GetPixel(0, 0);
    }

    [Fact]
    public void A1_PrepExposeModeAndZoom()
    {
        Open();
        Tutorial();
        takeXray xray = cxray.xRayScript;
        Renderer prepLed = Host.Find("CArmPanel/PrepLed").GetComponent<Renderer>();

        // the readout on the trolley shows kVp, mAs, zoom step and mode
        const string readout = "CArm/Trolley/BodyText/";
        Assert.Equal(("70", "20", "Normal", "Single"), (TextAt(readout + "Kvp"), TextAt(readout + "Mas"), TextAt(readout + "Zoom"), TextAt(readout + "Mode")));

        // prep takes half of timeToPrep (0.8 s), as takeXray and takeCArmXray both advance its
        // timer, with the LED lit once ready
        Run("click CArmPanel/Prep");
        // The checks at 0.3 s and 0.45 s fall on either side of the ready point, so prepStage must
        // move from 1 to 2 between them.
        Run("wait 0.3");
        Assert.Equal(1, xray.prepStage);
        Run("wait 0.15");
        Assert.Equal(2, xray.prepStage);
        Assert.Equal(Color.green, prepLed.material.color);

        // a single pulse after xRayLength, then back to stage 0 with the score shown
        Fill(xray.xRayTex4, Color.white);
        Run("click CArmPanel/Expose");
        Assert.True(cxray.cArmGoing);
        Run("wait 0.4");
        Assert.Equal(Color.white, Pixel(xray.xRayTex4));
        Run("wait 0.15");
        Assert.False(cxray.cArmGoing);
        Assert.Equal(0, xray.prepStage);
        Assert.Equal(Color.black, Pixel(xray.xRayTex4));
        // screen.ToString lists UI paths with their texts, so this checks that the score panel
        // shows 100.
        Assert.Contains("Canvas/ScoreDisplay/ScorePanel/Score: 100", screen.ToString());

        // continuous screening until the expose button is pressed again
        Run("click CArmPanel/Screen");
        Assert.Equal(1, arm.mode);
        Assert.Equal("Screen", TextAt(readout + "Mode"));
        Run("click CArmPanel/Prep");
        // The 0.85 s wait is longer than the prep time, so the Expose click starts screening at
        // once.
        Run("wait 0.85");
        Run("click CArmPanel/Expose");
        Run("wait 1");
        Assert.True(cxray.cArmGoing);
        // Refilling white during screening and reading black 0.02 s later shows that screening
        // keeps rewriting the image frame by frame, where the single pulse wrote it once.
        Fill(xray.xRayTex4, Color.white);
        Run("wait 0.02");
        Assert.Equal(Color.black, Pixel(xray.xRayTex4));
        Assert.Equal(Color.red, Host.Find("CArmPanel/XrayLed").GetComponent<Renderer>().material.color);
        Run("click CArmPanel/Expose");
        Assert.False(cxray.cArmGoing);
        Assert.Equal(0, xray.prepStage);

        // zoom cycles 0, 1, 2, 0 and sets the x-ray camera's view
        float[] angles = { 30, 22, 15 };
        string[] steps = { "Normal", "Zoom 1", "Zoom 2" };
        foreach (int zoom in new[] { 1, 2, 0 })
        {
            Run("click CArmPanel/Zoom");
            Assert.Equal(zoom, arm.zoom);
            Assert.Equal(angles[zoom], xray.xRayCamera.fieldOfView);
            Assert.Equal(steps[zoom], TextAt(readout + "Zoom"));
        }
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void A2_CollimationMovesAndEasesBack()
    {
        Open();
        Run("hold CArmPanel/ShutterClose 1");
        // One second of ShutterClose from 0 is expected to give 0.125, checked to 2 decimal
        // places.
        Assert.Equal(0.125f, arm.shutterPos, 2);
        Assert.InRange(Host.Find("Monitor/Shutters/Left").transform.localPosition.x, -264f, -261f);
        Run("hold CArmPanel/ShutterRight 0.5");
        Run("hold CArmPanel/ShutterLeft 1");
        // The expected value fits 0.125 per second with right as positive: 0.5 s right gives
        // +0.0625, then 1 s left gives -0.125, for a total of -0.0625.
        Assert.Equal(-0.0625f, arm.shutterRot, 2);
        Run("hold CArmPanel/IrisOpen 0.2");
        // The iris starts at 0, so opening it further is expected to stay at 0, its lower bound.
        Assert.Equal(0f, arm.iris);
        Run("hold CArmPanel/IrisClose 2");
        Assert.Equal(0.25f, arm.iris, 2);
        Assert.True(Host.Find("Monitor/Iris").activeSelf);

        // A 0.1 s hold only starts each reset. The values are still above 0 right after, and they
        // reach 0 once the 0.6 s wait has passed.
        foreach (string reset in new[] { "ShutterReset", "ShutterRotReset", "IrisReset" }) Run("hold CArmPanel/" + reset + " 0.1");
        Assert.True(arm.shutterPos > 0 && arm.iris > 0);
        Run("wait 0.6");
        Assert.Equal(0f, arm.shutterPos);
        Assert.Equal(0f, arm.shutterRot);
        Assert.Equal(0f, arm.iris);
        Assert.Equal(-300f, Host.Find("Monitor/Shutters/Left").transform.localPosition.x);
        Assert.False(Host.Find("Monitor/Iris").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void A3_ImageRotationFlipsBrightnessCopy()
    {
        Open();
        Run("hold CArmPanel/RotateLeft 1");
        // The readout reads "Image Rotation: <n>". Cutting off that prefix leaves the whole number
        // of degrees, which after a 1 s hold is expected near -45.
        int rot = int.Parse(TextAt("Monitor/Rotation").Substring("Image Rotation: ".Length));
        Assert.InRange(rot, -46, -43);
        Run("hold CArmPanel/RotateReset 0.1");
        Assert.Equal("Image Rotation: 0", TextAt("Monitor/Rotation"));

        Run("click CArmPanel/FlipH");
        Assert.True(arm.imageFlipH);
        Assert.True(Host.Find("Monitor/FlipH").GetComponent<Image>().enabled);
        Assert.Equal(new Vector3(-1, 1, 1), Host.Find("Monitor/Flip").transform.localScale);
        Run("click CArmPanel/FlipH");
        Assert.False(arm.imageFlipH);

        Run("hold CArmPanel/Darker 1");
        Assert.Equal("Image Brightness: 88%", TextAt("Monitor/Brightness"));

        Fill(cxray.xRayScript.xRayTex4, Color.white);
        Run("click CArmPanel/Copy");
        Assert.Equal(Color.white, Pixel(cArmControls.Instance().xrayCopy));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void A4_BedSectionsStirrupsAndSurgeon()
    {
        Open();
        Tutorial();
        GameObject leftPole = Host.Find("Bed/Stirrups/Poles/LeftPole");
        Assert.False(leftPole.activeSelf);
        // The first click clears legSection, hides Bed/LegSection and shows the stirrup pole. The
        // 0.05 s wait lets the click take effect before the checks.
        Run("click Canvas/GameGui/CArmGui/LegSection");
        Run("wait 0.05");
        Assert.False(arm.legSection);
        Assert.False(Host.Find("Bed/LegSection").activeSelf);
        Assert.True(leftPole.activeSelf);
        // The second LegSection click brings the leg section back. After that and the HeadSection
        // click, the pole is expected to be hidden and Bed/HeadSection inactive.
        Run("click Canvas/GameGui/CArmGui/LegSection");
        Run("click Canvas/GameGui/CArmGui/HeadSection");
        Run("wait 0.05");
        Assert.False(leftPole.activeSelf);
        Assert.False(Host.Find("Bed/HeadSection").activeSelf);

        Run("hold Canvas/GameGui/CArmGui/SurgeonOn 0.75");
        Assert.Equal(0.05f, arm.surgeonPosition, 2);
        Run("wait 0.05");
        Assert.True(Vector3.Distance(new Vector3(-0.8f, 0, -1), Host.Find("Surgeon").transform.position) < 0.02f);
        Run("hold Canvas/GameGui/CArmGui/SurgeonBack 1.5");
        Assert.InRange(arm.surgeonPosition, 0.94f, 0.97f);

        // the positions form's second preset lays the patient feet first on the bed
        Run("click Canvas/GameGui/Positions");
        // The "#2" suffix picks the second of the same-named list buttons.
        Run("click Canvas/Positions/List/Content/ListButton(Clone)#2");
        Run("click Canvas/Positions/Load");
        Assert.Equal(Host.Find("Bed/FeetFirst").transform, patientControl.Instance().patientParent.parent);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void A5_StandardSavedLoadedByTheTutorial()
    {
        Open();
        // machineParts[0] and [3] are the parts moved below. The trolley shift and the C's 30
        // degree turn are saved as part of the standard.
        Transform trolley = machineGeneral.Instance().machineParts[0].transform, c = machineGeneral.Instance().machineParts[3].transform;
        arm.kvp = 80; arm.mas = 5; arm.mode = 1; arm.zoom = 2; arm.shutterPos = 0.3f; arm.shutterRot = -0.5f; arm.iris = 0.4f;
        arm.imageFlipH = true; arm.imageRot = 0.25f; arm.imageBrightness = 0.5f; arm.legSection = false; arm.surgeonPosition = 0.6f;
        trolley.localPosition = new Vector3(0, 0, 0.5f);
        c.localRotation = Quaternion.Euler(0, 0, 30);
        // standardFile is static and names where saveStandard writes, so the save lands under
        // Hip/AP in standardsDir.
        standardsManager.standardFile = standardsManager.Instance().standardsDir + "/Hip/AP/Moved.dat";
        standardsManager.Instance().saveStandard();

        // a fresh room: no pick gives the modal, the saved standard loads and moves the locked trolley only
        Open();
        trolley = machineGeneral.Instance().machineParts[0].transform;
        c = machineGeneral.Instance().machineParts[3].transform;
        Run("click Canvas/MenuGui/Main/Tutorial");
        Run("click Canvas/MenuGui/Tutorial/Start");
        Assert.Equal("Invalid selection", TextAt("Canvas/ModalPanel/Panel/Title"));
        Run("click Canvas/ModalPanel/Panel/OK");
        Run("click Canvas/MenuGui/StandardsPanel/List3/Content/ListButton(Clone)");
        Run("click Canvas/MenuGui/Tutorial/Start");
        cArmStandard loaded = (cArmStandard)technicalStandard.Instance;
        // The loaded standard holds the values set before saving. headSection and footSection were
        // left untouched, so they are expected true, and imageFlipV false.
        Assert.Equal((80f, 5f, 1, 2, 0.3f, -0.5f, 0.4f), (loaded.kvp, loaded.mas, loaded.mode, loaded.zoom, loaded.shutterPos, loaded.shutterRot, loaded.iris));
        Assert.Equal((true, false, 0.25f, 0.5f, true, false, true, 0.6f), (loaded.imageFlipH, loaded.imageFlipV, loaded.imageRot, loaded.imageBrightness, loaded.headSection, loaded.legSection, loaded.footSection, loaded.surgeonPosition));
        Assert.Equal(new Vector3(0, 0, 0.5f), trolley.localPosition);
        // After loading, the trolley has moved but the C has not turned. kVp and zoom stay at the
        // room defaults, while surgeonPosition and legSection take the standard's values.
        Assert.Equal(Quaternion.identity, c.localRotation);
        Assert.Equal((0.6f, false, 70f, 0), (arm.surgeonPosition, arm.legSection, arm.kvp, arm.zoom));

        // the gold view puts the standard's settings in place; a click after the move brings one's own back
        Run("wait 0.05");
        // The first Gold click sets the standard's arm settings at once. The 0.6 s wait lets the C
        // ease to 30 degrees. The second click puts back one's own settings, and the C's rotation
        // returns to identity straight away.
        Run("click Canvas/GameGui/Gold");
        Assert.Equal((80f, 5f, 2, true, 0.5f), (arm.kvp, arm.mas, arm.zoom, arm.imageFlipH, arm.imageBrightness));
        Run("wait 0.6");
        Assert.Equal(Quaternion.Euler(0, 0, 30), c.localRotation);
        Run("click Canvas/GameGui/Gold");
        Assert.Equal((70f, 0, false), (arm.kvp, arm.zoom, arm.imageFlipH));
        Assert.Equal(Quaternion.identity, c.localRotation);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void A6_StandardSetupScoresHigher()
    {
        Open();
        Tutorial();
        QuavoroScore score = QuavoroScore.Instance;
        float same = score.CalculateScore();
        arm.shutterPos = 0.5f;
        arm.imageFlipH = true;
        float changed = score.CalculateScore();
        // A setup equal to the standard scores 0. Changing shutterPos to 0.5 and imageFlipH is
        // expected to score 6.5, checked to 3 decimal places.
        Assert.Equal(0f, same);
        Assert.Equal(6.5f, changed, 3);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void A7_HotkeysAndProps()
    {
        Open();
        machineGeneral machine = machineGeneral.Instance();
        Run("key 2");
        Frames(1);
        // Key 2 selects machine part 2 and shows only that part's controller. ctrl+3 turns on
        // camera index 2, leaving 1 of the 7 cameras active.
        Assert.Equal(2, machine.selectedPart);
        Assert.True(machine.controllers[2].gameObject.activeSelf);
        Assert.False(machine.controllers[1].gameObject.activeSelf);
        Run("key ctrl+3");
        GameObject[] cams = cameraManager.Instance().cameraGOs;
        Assert.Equal(7, cams.Length);
        for (int i = 0; i < cams.Length; i++) Assert.Equal(i == 2, cams[i].activeSelf);
        Run("key ctrl+8");
        Assert.True(Host.Find("Patient/Skeleton").activeSelf);

        // the trace moves rate/60 pulses a second, six pulses to the image
        RawImage trace = Host.Find("HeartMonitor/Trace").GetComponent<RawImage>();
        float x = trace.uvRect.x;
        EngineHost.Frame(0.1f);
        int rate = int.Parse(TextAt("HeartMonitor/Rate"));
        Assert.InRange(rate, 60, 67);
        // For example, at rate 60 a 0.1 s frame moves the trace 60/60 × 0.1 / 6 ≈ 0.0167 of the
        // image width, checked to 4 decimal places.
        Assert.Equal(rate / 60f * 0.1f / 6, trace.uvRect.x - x, 4);
        Assert.Matches(@"^\d\d:\d\d  \d\d$", TextAt("HeartMonitor/Clock"));
        Assert.StartsWith(DateTime.Now.ToString("HH:"), TextAt("HeartMonitor/Clock"));

        // the C's controller, seen by its own camera: its held button turns the C (Shift faster),
        // the part stays selected though the trolley stands behind the pointer, and past -45 degrees the C support follows it
        Tutorial();
        Run("key 3");
        Run("wait 0.05");
        // Aiming the main camera at the trolley puts the trolley behind the pointer during the
        // hold, to show that the selected part is not changed by it.
        Camera.main.transform.LookAt(Host.Find("CArm/Trolley").transform);
        Run("keydown shift");
        Run("hold CArm/CController/Model/Minus 1.5");
        Run("keyup shift");
        Assert.Equal(3, machine.selectedPart);
        float c = Mathf.DeltaAngle(0, machine.machineParts[3].transform.localEulerAngles.z);
        Assert.InRange(c, -90, -60);
        // The C support is expected to lag the C by 45 degrees once past -45. For example, a C at
        // -75 puts the support at -30, checked to 1 decimal place.
        Assert.Equal(c + 45, Mathf.DeltaAngle(0, Host.Find("CArm/Trolley/Column/Arm/CSupport").transform.localEulerAngles.z), 1);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
