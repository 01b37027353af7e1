// The X-ray room (build index 1): jobs X1-X9 and the room jobs R1-R7, driven by host commands.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact starts from the room that the constructor opens. xUnit builds a new instance of the
/// class for every fact. Helpers such as Run, One, TextAt, Tutorial and Admin come from EngineTest.
/// Almost every fact ends by asserting that EngineHost counted no errors while the commands ran.
/// </summary>
public class XRayRoomTests : EngineTest
{
    /// <summary>
    /// Path prefix of the standards browser. Its three lists List1, List2 and List3 hold the first,
    /// second and third level of the tree (R2 shows Chest, PA, Standard).
    /// </summary>
    const string Std = "Canvas/MenuGui/StandardsPanel/";

    public XRayRoomTests()
    {
        // Opened in the constructor, so it runs before every fact.
        OpenRoom(1);
    }

    /// <summary>
    /// Transform of entry i of machineGeneral.machineParts. The facts use 0 for the tube crane, 2
    /// for the tube head, 4 for the table, 5 for the table top, 6 for the stand, 7 for the table's
    /// receiver and 8 for the free receiver.
    /// </summary>
    static Transform Part(int i) { return One<machineGeneral>().machineParts[i].transform; }

    // picks the first item of a standards list (1..3)
    void Pick(int list)
    {
        // Clicks the first spawned button of the list. A 0.03 s wait follows so the pick has a few
        // frames to take effect before the caller goes on. Picking in list 3 makes a full
        // selection (see R2).
        Run("click " + Std + "List" + list + "/Content/ListButton(Clone)", "wait 0.03");
    }

    [Fact]
    public void X1_ConsoleSetsKvpMasAndMode()
    {
        Tutorial();
        xRaySettings s = One<xRaySettings>();
        // The standard starts at 70 kVp (R3) and, as these results show, 20 mAs. Two up clicks
        // give 72 and one down click gives 19, so each click moves by one.
        Run("click Console/KvpUp", "click Console/KvpUp", "click Console/MasDown", "wait 0.1");
        Assert.Equal("72", TextAt("ConsoleDisplay/Kvp"));
        Assert.Equal("19", TextAt("ConsoleDisplay/Mas"));
        Run("hold Console/KvpUp 1.5");
        // Held for 1.5 s from 72, kVp must land between 77.5 and 80, a rate of about 3.7 to 5.3
        // per second.
        Assert.InRange(s.kvp, 77.5f, 80f);
        // With shift held the rates are faster. Both values end exactly on their bounds, 120 kVp
        // and 1 mAs, and go no further.
        Run("keydown shift", "hold Console/KvpUp 2", "hold Console/MasDown 1.5", "keyup shift");
        Assert.Equal(120f, s.kvp);
        Assert.Equal(1f, s.mas);
        // The table mode button sets mode 1 and turns its LED green.
        Run("click Console/ModeTable");
        Assert.Equal(1, s.mode);
        Assert.Equal(Color.green, Host.Find("Console/ModeLed1").GetComponent<Renderer>().material.color);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X2_PrepExposeShowsImageScoreAndTurnsIt()
    {
        Tutorial();
        takeXray tx = One<takeXray>();
        Texture2D before = tx.xRayOutTex;
        // Go clicked before Prep starts nothing, since xRayGoing is still false afterwards. One
        // second of Prep brings prepStage to 2 and lights the prep LED.
        Run("click Console/Go", "click Console/Prep", "wait 1");
        Assert.False(tx.xRayGoing);
        Assert.Equal(2, tx.prepStage);
        Assert.Equal(Color.green, Host.Find("Console/PrepLed").GetComponent<Renderer>().material.color);
        Run("click Console/Go");
        Assert.True(tx.xRayGoing);
        // 0.6 s after Go the exposure has finished. prepStage is back to 0 and xRayOutTex is a new
        // texture object, not the old one rewritten.
        Run("wait 0.6");
        Assert.Equal(0, tx.prepStage);
        Assert.NotSame(before, tx.xRayOutTex);
        // The same texture feeds both the GUI RawImage and the monitor material's _xRayTex
        // property.
        Assert.Same(tx.xRayOutTex, Host.Find("Canvas/GameGui/XRayOutput/Image").GetComponent<RawImage>().texture);
        Assert.Same(tx.xRayOutTex, Host.Find("Monitor").GetComponent<Renderer>().material.GetTexture("_xRayTex"));
        Assert.True(Host.Find("Canvas/ScoreDisplay/ScorePanel").activeSelf);
        // The score text must parse as a number in 0..100.
        Assert.InRange(float.Parse(TextAt("Canvas/ScoreDisplay/ScorePanel/Score")), 0, 100);

        xRayGUIdisplay shown = One<xRayGUIdisplay>();
        // RotateRight turns the image 90° about z, and Flip negates the y scale.
        Run("click Canvas/GameGui/XRayOutput/RotateRight", "click Canvas/GameGui/XRayOutput/Flip");
        Assert.Equal(90f, shown.transform.localEulerAngles.z, 3);
        Assert.Equal(new Vector3(1, -1, 1), shown.transform.localScale);
        Image logo = Host.Find("Canvas/GameGui/XRayOutput/Image/Logo").GetComponent<Image>();
        Assert.True(logo.enabled);
        // Reset brings back the identity rotation and a unit scale, and disables the logo that was
        // enabled while the image was turned.
        Run("click Canvas/GameGui/XRayOutput/Reset");
        Assert.Equal(Quaternion.identity, shown.transform.localRotation);
        Assert.Equal(Vector3.one, shown.transform.localScale);
        Assert.False(logo.enabled);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X3_MarkerPlacedDraggedRotatedRemoved()
    {
        Tutorial();
        xRaySettings s = One<xRaySettings>();
        // Key 6 selects the stand (part 6). The left marker is placed with the pointer at (100,
        // 50) and lands at (0.5, 0.25) on the receiver; the later drag to (150, 100) gives (0.75,
        // 0.5). Both fit x/200 and y/200.
        Run("key 6", "click Canvas/GameGui/MarkerPanel/PlaceL", "mouse 100 50", "click Canvas/GameGui/MarkerPanel/Receiver", "wait 1.1");
        Assert.Equal(0, s.markerIDs[0]);
        Assert.Equal(new Vector2(0.5f, 0.25f), s.markerPositions[0]);
        GameObject mark = Host.Find("Canvas/GameGui/MarkerPanel/Receiver/MarkerL");
        Assert.True(mark.activeSelf);
        // The 3D marker is a grandchild of the stand, so its parent's parent is part 6.
        Assert.Equal(Part(6), One<markers3D>().markers[0].transform.parent.parent);

        Run("press Canvas/GameGui/MarkerPanel/Receiver/MarkerL", "mouse 150 100", "wait 0.3", "release");
        // Dragging the placed marker updates its stored position.
        Assert.Equal(new Vector2(0.75f, 0.5f), s.markerPositions[0]);
        // the 3D marker sits on the stand's receiver face, right of its middle as on the panel
        Vector3 onStand = One<markers3D>().markers[0].transform.position - Part(6).position;
        // The panel's middle is 0.5, so x = (0.75 − 0.5) × 0.45 = 0.1125. The y of 0.5 gives 0. z
        // lies up to 0.025 in front of the face.
        Assert.Equal(0.1125f, onStand.x, 3);
        Assert.Equal(0f, onStand.y, 3);
        Assert.InRange(onStand.z, -0.025f, 0);

        // Half a second on RotateAddL turns the marker to about −30°, roughly 60° per second
        // toward negative angles.
        Run("hold Canvas/GameGui/MarkerPanel/RotateAddL 0.5");
        Assert.InRange(s.markerRotations[0], -32f, -28f);
        // Clicking a placed marker removes it: its ID goes back to −1 and the GUI marker is
        // hidden.
        Run("click Canvas/GameGui/MarkerPanel/Receiver/MarkerL");
        Assert.Equal(-1, s.markerIDs[0]);
        Assert.False(mark.activeSelf);

        // a preset without the free receiver hides it: a table marker goes on the table's receiver
        Run("click Canvas/GameGui/Positions");
        // Loads the first preset. Key 4 selects part 7, the table's receiver, and the right marker
        // (markers[1]) is placed there.
        Run("click Canvas/Positions/List/Content/ListButton(Clone)", "click Canvas/Positions/Load", "key 4", "click Canvas/GameGui/MarkerPanel/PlaceR", "click Canvas/GameGui/MarkerPanel/Receiver", "wait 0.1");
        Assert.False(Part(8).gameObject.activeSelf);
        Assert.Equal(Part(7), One<markers3D>().markers[1].transform.parent.parent);
        Assert.True(Part(7).GetComponent<MeshRenderer>().enabled);

        // the supine preset lays the patient on the table top and shows the free receiver, which
        // takes the table marker and hides the table's receiver
        Run("click Canvas/Positions/List/Content/ListButton(Clone)#2", "click Canvas/Positions/Load", "wait 0.1");
        Bounds top = Part(5).GetComponent<Collider>().bounds;
        foreach (GameObject limb in One<patient>().limbs)
            Assert.InRange(limb.GetComponent<Collider>().bounds.min.y, top.max.y, top.max.y + 0.1f);
        Assert.True(Part(8).gameObject.activeSelf);
        Assert.False(Part(7).GetComponent<MeshRenderer>().enabled);
        Vector3 onFree = One<markers3D>().markers[1].transform.position - Part(8).position;
        // The marker must lie within 0.225 of the free receiver in x and z, the horizontal axes,
        // so it moved onto that receiver.
        Assert.True(Mathf.Abs(onFree.x) <= 0.225f && Mathf.Abs(onFree.z) <= 0.225f, onFree.ToString());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X4_PartSelectedMovedWithinLimitsSnappedAndLocked()
    {
        Tutorial();
        machineGeneral machine = One<machineGeneral>();
        // Key 7 selects part 4, the table. Clicking the crane itself then selects part 0 and shows
        // both its 3D controller and its GUI controls.
        Run("key 7");
        Assert.Equal(4, machine.selectedPart);
        Run("click TubeCrane");
        Assert.Equal(0, machine.selectedPart);
        Assert.True(Host.Find("ControllerTubeCrane").activeSelf);
        Assert.True(Host.Find("Canvas/GameGui/Controls/TubeCrane").activeSelf);

        Transform crane = Part(0);
        Run("hold ControllerTubeCrane/Model/xPlus 1");
        // One second on xPlus moves the crane 0.2 to 0.3, about 0.25 per second.
        Assert.InRange(crane.localPosition.x, 0.2f, 0.3f);
        Run("keydown shift", "hold ControllerTubeCrane/Model/xPlus 1");
        // With shift the crane reaches 1.2 in the next second and stops there. Holding xMinus for
        // 1.2 s brings it back to exactly 0, where LedX is on.
        Assert.Equal(1.2f, crane.localPosition.x);
        Run("hold ControllerTubeCrane/Model/xMinus 1.2", "keyup shift");
        Assert.Equal(0f, crane.localPosition.x);
        Assert.True(Host.Find("ControllerTubeCrane/Model/LedX").GetComponent<MeshRenderer>().enabled);

        StringWriter w = new StringWriter();
        // Run through Host.Execute directly, so the host's reply can be read. The GUI zPlus hold
        // is answered with "refused" until Lock is clicked.
        Host.Execute("hold Canvas/GameGui/Controls/TubeCrane/zPlus 1", w);
        Assert.Contains("refused", w.ToString());
        Run("click ControllerTubeCrane/Model/Lock", "hold Canvas/GameGui/Controls/TubeCrane/zPlus 1");
        Assert.InRange(crane.localPosition.z, 0.2f, 0.3f);
        // A second Lock click makes the GUI zPlus button non-interactable again.
        Run("click ControllerTubeCrane/Model/Lock");
        Assert.False(Host.Find("Canvas/GameGui/Controls/TubeCrane/zPlus").GetComponent<Button>().interactable);

        // the tube head turned up about x stops at a snap angle while the button is still held
        machinePart headPart = machine.machineParts[2];
        // Gives the tube head one snap angle. Key 1 selects part 2, and one second of XPlus stops
        // at it. DeltaAngle maps the stored 284.5° to −75.5°.
        headPart.snapRot = true;
        headPart.snapRotations = new[] { new Vector3(-75.5f, 0, 0) };
        Run("key 1", "wait 0.05", "hold ControllerTubeHead/Model/XPlus 1");
        Assert.Equal(-75.5f, Mathf.DeltaAngle(0, Part(2).localEulerAngles.x), 1);

        // a crane turned on its rails moves along its own x, so its x falls while its z rises: it
        // stops at a z snap all the same
        crane.localRotation = Quaternion.Euler(0, 210, 0);
        float stop = crane.localPosition.z + 0.1f;
        // The snap's x and y are never reached, so only the z component stops the crane.
        machine.machineParts[0].snapPositions = new[] { new Vector3(-1, 2.4f, stop) };
        Run("key 3", "wait 0.05", "hold ControllerTubeCrane/Model/xPlus 1");
        Assert.Equal(stop, crane.localPosition.z, 3);
        Assert.True(crane.localPosition.x < 0 && crane.localPosition.x > -0.2f, crane.localPosition.ToString());
        // Restores the crane's rotation so the later steps see it unturned.
        crane.localRotation = Quaternion.identity;

        // Half a second on the pedal raises the table into 0.8..0.85, and its legs object rises as
        // well.
        Run("key 7", "wait 0.05", "hold ControllerTable/Model/PedalUp 0.5");
        Assert.InRange(Part(4).localPosition.y, 0.8f, 0.85f);
        Assert.InRange(Host.Find("TableLegs").transform.localPosition.y, 0.4f, 0.42f);

        receiver panel = Host.Find("StandReceiver/PanelL").GetComponent<receiver>();
        Assert.False(panel.opened);
        // FoldL opens the left panel and leaves part 6 selected.
        Run("key 6", "wait 0.05", "click ControllerStandReceiver/Model/FoldL", "wait 1");
        Assert.Equal(6, One<machineGeneral>().selectedPart);
        Assert.True(panel.opened);
        // the slides stop where receiver's limits say, a frame's step (1 m/s) at most past them: the
        // opened plate in at 0, the slider out at -1.5, then back in, the plate out at 0.4 folding it
        Assert.InRange(panel.receiverMain.localPosition.x, -Host.Step, 0);
        Run("hold ControllerStandReceiver/Model/SlideOutL 2");
        Assert.InRange(panel.slider.localPosition.x, -1.5f - Host.Step, -1.5f);
        Run("hold ControllerStandReceiver/Model/SlideInL 2.5", "wait 1");
        Assert.InRange(panel.receiverMain.localPosition.x, 0.4f, 0.4f + Host.Step);
        Assert.False(panel.opened);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X5_SavedStandardLoadsBack()
    {
        Admin();
        // Creates a standard named Saved in admin mode. loadInitialPosition(0) then sets up the
        // patient before the changes below are made.
        Run("click Canvas/MenuGui/Admin/MainAdmin/New", "type Canvas/MenuGui/Admin/NewStandard/NameInput Saved", "click Canvas/MenuGui/Admin/NewStandard/Submit", "wait 0.1");
        patientControl.Instance().loadInitialPosition(0);
        // Each change is one step from the standard: 71 kVp, 21 mAs and table mode. The right
        // marker at (20, 40) becomes (0.1, 0.2). RotateSubR for 0.5 s gives about +30°.
        Run("key 6", "click Console/KvpUp", "click Console/MasUp", "click Console/ModeTable", "click Canvas/GameGui/MarkerPanel/PlaceR", "mouse 20 40", "click Canvas/GameGui/MarkerPanel/Receiver", "hold Canvas/GameGui/MarkerPanel/RotateSubR 0.5");
        // Sets the dial's output directly rather than by dragging it.
        One<xRayStandard>().dial1.outValue = 0.8f;
        Run("key 3", "wait 0.05", "hold ControllerTubeCrane/Model/zPlus 1");
        Vector3 crane = Part(0).localPosition;
        Run("click Canvas/GameGui/AdminDropDown/SaveStandard");
        string file = standardsManager.standardFile;
        // The file goes under the current Chest/PA pick with the standard's name and a .dat
        // extension.
        Assert.EndsWith("/Chest/PA/Saved.dat", file);

        One<menuManager>().returnToMain();
        Frames(2);
        xRayStandard std = One<xRayStandard>();
        standardsManager.standardFile = file;
        // Loads into the new room's xRayStandard from the saved path. Only the left slot stays
        // empty (−1); the right slot holds ID 0.
        std.load();
        Assert.Equal(71f, std.kvp);
        Assert.Equal(21f, std.mas);
        Assert.Equal(1, std.mode);
        Assert.Equal(new[] { -1, 0 }, std.markerIDs);
        Assert.Equal(new Vector2(0.1f, 0.2f), std.markerPositions[1]);
        Assert.InRange(std.markerRotations[1], 28f, 32f);
        Assert.Equal(0.8f, std.dialValue1);
        Assert.Equal(crane, std.machinePos[0]);
        // Loading fills the standard's fields but does not move the crane back to the saved
        // position.
        Assert.NotEqual(crane, Part(0).localPosition);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X6_MatchingSetupScoresHigherThanKvpFarOff()
    {
        Tutorial();
        // Prep for 0.85 s, then Go and 0.55 s, is the exposure sequence used here and in R5.
        Run("click Console/Prep", "wait 0.85", "click Console/Go", "wait 0.55");
        float matching = float.Parse(TextAt("Canvas/ScoreDisplay/ScorePanel/Score"));
        // the joint points in the scan meet at one point, 0.3 in front of the receiver: no spread across it
        Assert.Equal(0f, One<Quavoro.Xray.XRayScore>().currentParams.XZspread, 3);
        // With shift, 1.5 s on KvpUp drives kVp far above the standard's 70.
        Run("keydown shift", "hold Console/KvpUp 1.5", "keyup shift");
        Run("click Console/Prep", "wait 0.85", "click Console/Go", "wait 0.55");
        float off = float.Parse(TextAt("Canvas/ScoreDisplay/ScorePanel/Score"));
        Assert.True(matching > off, matching + " > " + off);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X7_HotkeysSelectPartsAndSwitchCameras()
    {
        Tutorial();
        // parts[i] is the part selected by key i + 1; for example, key 1 selects part 2 and key 8
        // selects part 5.
        int[] parts = { 2, 3, 0, 7, 1, 6, 4, 5 };
        for (int i = 0; i < parts.Length; i++)
        {
            Run("key " + (i + 1));
            Assert.Equal(parts[i], One<machineGeneral>().selectedPart);
        }
        // Ctrl+2 makes StandView the main camera and deactivates Player. Ctrl+1 brings back the
        // camera named Camera, and Ctrl+8 shows the patient's skeleton.
        Run("key ctrl+2");
        Assert.Equal("StandView", Camera.main.name);
        Assert.False(Host.Find("Player").activeSelf);
        Run("key ctrl+1");
        Assert.Equal("Camera", Camera.main.name);
        Run("key ctrl+8");
        Assert.True(Host.Find("Patient/Skeleton").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X8_TubeMeasureShowsDistance()
    {
        Tutorial();
        // Ctrl+9 shows the label, and Run returns its text. 182cm means the x-ray camera starts at
        // z ≈ 2 − 0.025 − 1.82 = 0.155.
        Assert.Contains("Canvas/MeasureLabel: 182cm", Run("key ctrl+9"));
        Run("key 3", "wait 0.05", "hold ControllerTubeCrane/Model/zPlus 1");
        // At about 0.25 per second (X4), one second on zPlus takes roughly 0.25 off the distance,
        // so 1.82 becomes about 1.57. The label shows the value rounded to whole centimetres, for
        // example 1.574 gives 157cm.
        float sid = 2 - 0.025f - One<takeXray>().xRayCamera.transform.position.z;
        Assert.Equal(Mathf.Round(sid * 100) + "cm", TextAt("Canvas/MeasureLabel"));
        Assert.InRange(sid, 1.5f, 1.65f);
        // A second Ctrl+9 hides the label.
        Run("key ctrl+9");
        Assert.False(Host.Find("Canvas/MeasureLabel").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void X9_CollimatorDialSetsShutter()
    {
        Tutorial();
        // Key 2 selects part 3, the collimator. The shutter's x scale starts at 0.24.
        Run("key 2", "wait 0.05");
        controllerDial dial = Host.Find("ControllerCollimator/Model/Dial1").GetComponent<controllerDial>();
        Transform shutter = Host.Find("TubeCrane/TubeColumn/TubeHead/Collimator/ShutterX").transform;
        Assert.Equal(0.24f, shutter.localScale.x, 3);
        // pressed on the dial, the pointer dragged up a tenth of the screen, then half of it
        Run("press ControllerCollimator/Model/Dial1");
        // Read after the press, so the drags below are relative to where it started.
        float y = Input.mousePosition.y;
        // FormattableString.Invariant keeps the number's decimal point independent of the
        // machine's culture. A 108-pixel drag moves the dial to 0.7 and widens the shutter to
        // 0.316.
        Run(System.FormattableString.Invariant($"mouse 0 {y + 108}"), "wait 0.03");
        Assert.Equal(0.7f, dial.outValue, 3);
        Assert.Equal(0.316f, shutter.localScale.x, 3);
        // A drag of half the screen widens the shutter to 0.43.
        Run(System.FormattableString.Invariant($"mouse 0 {y + 540}"), "wait 0.03", "release");
        Assert.Equal(0.43f, shutter.localScale.x, 3);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R1_MenusFollowMenuOnAndReturnToMainReloads()
    {
        // Without Tutorial or Admin the fact starts at the main menu. The game GUI is hidden, the
        // camera is frozen and depth of field is on.
        Assert.True(Host.Find("Canvas/MenuGui").activeSelf);
        Assert.False(Host.Find("Canvas/GameGui").activeSelf);
        Assert.True(One<cameraManager>().cameraFrozen);
        Assert.True(One<PostProcessVolume>().profile.GetSetting<DepthOfField>().active);
        Run("click Canvas/MenuGui/Main/Assessment");
        Assert.True(Host.Find("Canvas/MenuGui/Assessment").activeSelf);
        Assert.False(Host.Find("Canvas/MenuGui/Main").activeSelf);
        Run("click Canvas/MenuGui/Assessment/Back");
        // Entering the tutorial reverses each of those and enables FirstPersonMovement.
        Tutorial();
        Assert.False(Host.Find("Canvas/MenuGui").activeSelf);
        Assert.True(Host.Find("Canvas/GameGui").activeSelf);
        Assert.False(One<cameraManager>().cameraFrozen);
        Assert.True(One<FirstPersonMovement>().enabled);
        Assert.False(One<PostProcessVolume>().profile.GetSetting<DepthOfField>().active);
        GameObject console = Host.Find("Console");
        Run("click Canvas/GameGui/Menu");
        // Uses == rather than Assert.Null: Unity's overloaded == is true for a destroyed object.
        // That makes this the check that Menu reloaded the scene and destroyed the old console.
        Assert.True(console == null);
        Assert.True(menuManager.menuOn);
        Assert.True(Host.Find("Canvas/MenuGui/Main").activeSelf);
        Assert.True(One<cameraManager>().cameraFrozen);
        // Exit loads build index 0.
        Run("click Canvas/MenuGui/Main/Exit");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R2_BrowserListsTreeAndTopBarNamesAFullPick()
    {
        Run("click Canvas/MenuGui/Main/Tutorial");
        Assert.Equal("Chest", TextAt(Std + "List1/Content/ListButton(Clone)/Text"));
        Assert.Equal("PA", TextAt(Std + "List2/Content/ListButton(Clone)/Text"));
        Assert.Equal("Standard", TextAt(Std + "List3/Content/ListButton(Clone)/Text"));
        fillGoldPanel gold = One<fillGoldPanel>();
        // Until something is picked in the third list, the gold panel is invalid and the top bar
        // is empty.
        Assert.False(gold.valid);
        Assert.Equal("", TextAt("Canvas/TopBar"));
        Pick(3);
        Assert.True(gold.valid);
        // fileString is the base directory plus the three names joined by "/", without an
        // extension. The top bar joins them with ", " and the patient info with " - ".
        Assert.Equal(gold.baseDir + "/Chest/PA/Standard", gold.fileString);
        Assert.Equal("Chest, PA, Standard", TextAt("Canvas/TopBar"));
        Assert.Equal("Chest - PA - Standard", TextAt(Std + "PatientInfo"));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R3_TutorialNeedsAPickAndNextAsks()
    {
        // Start without a pick opens a modal whose title Run's output shows. OK dismisses it and
        // leaves the menu on.
        Assert.Contains("Title: Invalid selection", Run("click Canvas/MenuGui/Main/Tutorial", "click Canvas/MenuGui/Tutorial/Start"));
        Run("click Canvas/ModalPanel/Panel/OK");
        Assert.True(menuManager.menuOn);
        Pick(3);
        Run("click Canvas/MenuGui/Tutorial/Start", "wait 0.1");
        Assert.False(menuManager.menuOn);
        // After a pick, Start runs the tutorial in mode 0 with the standard's 70 kVp.
        Assert.Equal(0, modes.mode);
        Assert.Equal(70f, One<xRayStandard>().kvp);
        // Next asks for confirmation. No stays in the room; Yes goes back to the tutorial menu.
        Assert.Contains("Title: Confirmation", Run("click Canvas/GameGui/Next"));
        Run("click Canvas/ModalPanel/Panel/No");
        Assert.False(menuManager.menuOn);
        Run("click Canvas/GameGui/Next", "click Canvas/ModalPanel/Panel/Yes");
        Assert.True(menuManager.menuOn);
        Assert.True(Host.Find("Canvas/MenuGui/Tutorial").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R4_GoldShowsStandardThenAClickReturns()
    {
        Tutorial();
        xRaySettings s = One<xRaySettings>();
        takeXray tx = One<takeXray>();
        // Moves away from the standard: 72 kVp and the crane moved along z.
        Run("click Console/KvpUp", "click Console/KvpUp", "key 3", "wait 0.05", "hold ControllerTubeCrane/Model/zPlus 1");
        Vector3 mine = Part(0).localPosition;
        Texture2D before = tx.xRayOutTex;
        Run("click Canvas/GameGui/Gold");
        Assert.True(standardsManager.goldBool);
        // After 0.7 s the gold view has applied the standard: 70 kVp, the crane at the standard's
        // saved position, a new image, and "Return" on the button.
        Run("wait 0.7");
        Assert.Equal(70f, s.kvp);
        Assert.Equal(One<xRayStandard>().machinePos[0], Part(0).localPosition);
        Assert.Equal("Return", TextAt("Canvas/GameGui/Gold/Text"));
        Assert.NotSame(before, tx.xRayOutTex);
        // Clicking the output image leaves gold and restores the user's 72 kVp and crane position.
        Run("click Canvas/GameGui/XRayOutput");
        Assert.False(standardsManager.goldBool);
        Assert.Equal(72f, s.kvp);
        Assert.Equal(mine, Part(0).localPosition);

        // an edit shows the standard as the setup; Gold clicked at once moves for its whole half
        // second all the same, so a click before then does not return
        One<menuManager>().returnToMain();
        Frames(2);
        Admin();
        Pick(3);
        Run("click Canvas/MenuGui/Admin/MainAdmin/Edit", "click Canvas/GameGui/Gold", "wait 0.3");
        // After 0.3 s the move is still running (elapsedTime < moveTime), so the click below must
        // leave goldBool set.
        Assert.True(showGold.elapsedTime < showGold.moveTime, showGold.elapsedTime.ToString());
        Run("click Canvas/GameGui/XRayOutput");
        Assert.True(standardsManager.goldBool);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R5_ExposureShowsTheScoreInItsColourAndAHintEverySecondTry()
    {
        Tutorial();
        Text score = Find<Text>("Canvas/ScoreDisplay/ScorePanel/Score");
        // Runs one exposure, checks the score panel is shown, and returns the hint text.
        string Expose()
        {
            Run("click Console/Prep", "wait 0.85", "click Console/Go", "wait 0.55");
            Assert.True(Host.Find("Canvas/ScoreDisplay/ScorePanel").activeSelf);
            return TextAt("Canvas/ScoreDisplay/ScorePanel/Hint");
        }
        // the standard's own setup scores high in green, without a hint on the first try
        Assert.Equal("", Expose());
        Assert.Equal("96", score.text);
        // Color32 components convert as c / 255, so green is (0, 1, 0, 1) and orange is (1,
        // 180/255 ≈ 0.706, 0, 1).
        Assert.Equal((Color)new Color32(0, 255, 0, 255), score.color);
        // kVp far off: a lower score in orange, and a hint on the settings on the second try; none on the third
        Run("keydown shift", "hold Console/KvpUp 1.5", "keyup shift");
        // The pattern accepts either wording of the hint.
        Assert.Matches("machine (settings|parameters)", Expose());
        Assert.Equal("69", score.text);
        Assert.Equal((Color)new Color32(255, 180, 0, 255), score.color);
        Assert.Equal("", Expose());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R6_AdminPasswordAndDataFolder()
    {
        // A wrong password opens the "Incorrect password" modal and clears the input field.
        Assert.Contains("Title: Incorrect password", Admin("guess"));
        Assert.Equal("", Host.Find("Canvas/MenuGui/Admin/Password/PasswordInput").GetComponent<InputField>().text);
        Run("click Canvas/ModalPanel/Panel/OK");
        Admin();
        Assert.True(Host.Find("Canvas/MenuGui/Admin/MainAdmin").activeSelf);

        const string P = "Canvas/MenuGui/Admin/ChangePassword/";
        // A new password of four characters is refused as too short; the seven-character one below
        // is accepted.
        Assert.Contains("Title: Too short", Run("click Canvas/MenuGui/Admin/MainAdmin/ChangePassword", "type " + P + "CurrentInput obbeNex", "type " + P + "NewInput abcd", "click " + P + "Submit"));
        Run("click Canvas/ModalPanel/Panel/OK", "type " + P + "NewInput secret1", "click " + P + "Submit");
        string cfg = Path.Combine(dataDir, "..", "obbeNex.cfg");
        // The first line of the config file beside the data folder holds the password encrypted;
        // encryptor.decrypt must give it back.
        string line = File.ReadAllLines(cfg)[0];
        Assert.NotEqual("secret1", line);
        Assert.Equal("secret1", encryptor.decrypt(line));
        Run("click Canvas/MenuGui/Admin/Back");
        // The earlier password no longer opens admin; the new one does.
        Assert.Contains("Title: Incorrect password", Admin());
        Run("click Canvas/ModalPanel/Panel/OK");
        Admin("secret1");
        Assert.True(Host.Find("Canvas/MenuGui/Admin/MainAdmin").activeSelf);

        // a backslash in the folder's name, as a network share's path has, is kept as written
        string shared = Path.Combine(Path.GetDirectoryName(dataDir), @"Radiology\Shared");
        Directory.CreateDirectory(shared);
        // The file browser reads its answer from this reader, so the dialog returns the shared
        // folder.
        Crosstales.FB.FileBrowser.Input = new StringReader(shared + "\n");
        Run("click Canvas/MenuGui/Admin/MainAdmin/DataPath", "click Canvas/MenuGui/Admin/DataPath/Browse", "click Canvas/MenuGui/Admin/DataPath/Save");
        // Saving writes the folder as the config's second line and copies the config, with the
        // same password line, into the folder. It also sets customDir.
        Assert.Equal(shared, File.ReadAllLines(cfg)[1]);
        Assert.Equal("secret1", encryptor.decrypt(File.ReadAllLines(Path.Combine(shared, "obbeNex.cfg"))[0]));
        Assert.Equal(shared, One<standardsManager>().customDir);
        Assert.True(Host.Find("Canvas/MenuGui/Admin/MainAdmin").activeSelf);

        // the room opened again reads the folder back and the standards are looked for there
        SceneManager.LoadScene(1);
        Frames(2);
        Assert.Equal(shared, quavoroCfgFile.Instance().dataDir);
        // After reloading, the data folder comes from the config. The standards directory is that
        // folder with "/xrays" appended, even though the folder's path contains a backslash.
        Assert.Equal(shared + "/xrays", One<standardsManager>().standardsDir);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R7_AdminNewEditRemoveStandard()
    {
        Admin();
        Run("click Canvas/MenuGui/Admin/MainAdmin/New", "type Canvas/MenuGui/Admin/NewStandard/NameInput Lateral", "click Canvas/MenuGui/Admin/NewStandard/Submit", "wait 0.1");
        // A new standard enters mode 2 with the menu off. FirstPreset sets up the patient before
        // saving.
        Assert.Equal(2, modes.mode);
        Assert.False(menuManager.menuOn);
        FirstPreset();
        Run("click Canvas/GameGui/AdminDropDown/SaveStandard");
        // Standards are stored under Standards/xrays/<list1>/<list2>, next to the data folder.
        string dir = Path.Combine(Path.GetDirectoryName(dataDir), "Standards", "xrays", "Chest", "PA");
        Assert.True(File.Exists(Path.Combine(dir, "Lateral.dat")));

        Run("click Canvas/GameGui/AdminDropDown/ReturnToAdmin", "wait 0.1");
        Assert.True(Host.Find("Canvas/MenuGui/Admin/MainAdmin").activeSelf);
        // The first item of the third list is now Lateral, as the loaded file path below shows.
        Pick(3);
        Run("click Canvas/MenuGui/Admin/MainAdmin/Edit", "wait 0.1");
        Assert.Equal(2, modes.mode);
        Assert.False(menuManager.menuOn);
        Assert.EndsWith("/Chest/PA/Lateral.dat", standardsManager.standardFile);

        Run("click Canvas/GameGui/AdminDropDown/ReturnToAdmin", "wait 0.1");
        Pick(3);
        // Remove asks for confirmation. No keeps the file; Yes deletes it and leaves one entry in
        // the third list.
        Assert.Contains("Title: Confirm", Run("click Canvas/MenuGui/Admin/MainAdmin/Remove"));
        Run("click Canvas/ModalPanel/Panel/No");
        Assert.True(File.Exists(Path.Combine(dir, "Lateral.dat")));
        Run("click Canvas/MenuGui/Admin/MainAdmin/Remove", "click Canvas/ModalPanel/Panel/Yes", "wait 0.1");
        Assert.False(File.Exists(Path.Combine(dir, "Lateral.dat")));
        Assert.Equal(1, Host.Find(Std + "List3/Content").transform.childCount);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R7_RenameSelectedStandard()
    {
        Admin();
        Pick(3);
        const string N = "Canvas/MenuGui/Admin/NewStandard/";
        // A one-character name is refused with "Enter name". Erect is accepted, and Cancel then
        // closes the dialog.
        Assert.Contains("Title: Enter name", Run("click Canvas/MenuGui/Admin/MainAdmin/Rename", "type " + N + "NameInput x", "click " + N + "Rename"));
        Run("click Canvas/ModalPanel/Panel/OK", "type " + N + "NameInput Erect", "click " + N + "Rename", "click " + N + "Cancel");
        string dir = Path.Combine(Path.GetDirectoryName(dataDir), "Standards", "xrays", "Chest", "PA");
        // The folder holds only Erect.dat, so the rename moved the picked file rather than copying
        // it.
        Assert.Equal(new[] { Path.Combine(dir, "Erect.dat") }, Directory.GetFiles(dir));
        Assert.Equal("Erect", TextAt(Std + "List3/Content/ListButton(Clone)/Text"));
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
