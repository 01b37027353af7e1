using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs R8-R13 in the X-ray room: cameras, patient, monitor placement, collisions, lights, widgets.
public class RoomJobsTests : EngineTest
{
    public RoomJobsTests()
    {
        Random.InitState(9);
        OpenRoom(1);
        menuManager.menuOn = false;
        Frames(1);
    }

    static float Deg(float angle) { return Mathf.DeltaAngle(0, angle); }
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }
    static Transform Player => Host.Find("Player").transform;
    static string Selected => EventSystem.current.currentSelectedGameObject.name;
    static bodyPart Limb(string name) { return One<patient>().limbs.First(l => l.name == name).GetComponent<bodyPart>(); }
    static void Select(string limb) { One<patientControl>().selectBodyPart(Limb(limb)); Frames(1); }
    // the pointer moved over a point of the world as a camera sees it
    static string PointAt(Camera cam, Vector3 world)
    {
        Vector3 v = cam.WorldToViewportPoint(world);
        return System.FormattableString.Invariant($"mouse {v.x * Screen.width} {v.y * Screen.height}");
    }

    // the right button pressed mid-screen, the pointer moved right 30 px a frame for 5 frames, released
    void Look()
    {
        Run("mouse 960 540");
        Run("wait 0.1");
        Run("press right");
        for (int i = 1; i <= 5; i++) Run("mouse " + (960 + 30 * i) + " 540");
        Run("release");
    }

    // the left button pressed mid-screen (on a UI object, if given), held 0.05 s, dragged 300 px left, released
    void Drag(string on = "")
    {
        Run("mouse 960 540", "press " + on, "wait 0.05", "mouse 660 540", "release");
    }

    [Fact]
    public void R8_CamerasSwitchLookZoomWalkJumpAndOrbit()
    {
        cameraManager cams = One<cameraManager>();
        Run("key ctrl+2");
        Assert.Equal(new[] { false, true, false, false, false, false, false }, cams.cameraGOs.Select(g => g.activeSelf));
        Run("key ctrl+1");

        // right-mouse look, then left drag: 300 px to the left turns 30 degrees
        Look();
        Frames(1);
        float yaw = Player.eulerAngles.y;
        Assert.True(yaw > 20 && yaw < 31, "look " + yaw);
        Drag();
        Assert.Equal(yaw + 30, Player.eulerAngles.y, 1);

        // frozen by a menu: neither turns the view, nor a drag beside the menu
        menuManager.menuOn = true;
        Frames(1);
        Look();
        Drag("Canvas/MenuGui");
        Drag();
        Assert.Equal(yaw + 30, Player.eulerAngles.y, 1);
        menuManager.menuOn = false;
        Frames(1);

        Camera eye = Camera.main;
        Run("wheel 10");
        Assert.Equal(37.5f, eye.fieldOfView, 2);
        Run("wheel 30");
        Assert.Equal(15f, eye.fieldOfView, 2);

        // walk forward half a second at 5 units/s, then stop in a menu
        Run("keydown w");
        Vector3 start = Player.position;
        Run("wait 0.5");
        Assert.Equal(2.5f, Vector3.Distance(start, Player.position), 1);
        menuManager.menuOn = true;
        Frames(1);
        start = Player.position;
        Run("wait 0.5");
        Run("keyup w");
        Assert.Equal(start, Player.position);
        menuManager.menuOn = false;
        Frames(1);

        Run("key space");
        Run("wait 0.25");
        Assert.True(Player.position.y > 1.6f + 0.5f, "jump " + Player.position.y);
        Host.Frames(1);
        Assert.True(Mathf.Abs(Player.position.y - 1.6f) < 0.01f && One<GroundCheck>().isGrounded, "landed " + Player.position.y);

        // back to the room view point facing its yaw
        Run("click Canvas/GameGui/View", "click Canvas/GameGui/ViewPanel/Room view");
        jumpToRoom room = One<jumpToRoom>();
        Near(room.pos, Player.position);
        Assert.Equal(room.rot, Player.eulerAngles.y, 1);

        // the orbit camera, set tilted 10 degrees up, keeps its tilt, steps 10 degrees a click and resets to it
        Transform orbit = Host.Find("OrbitCamera").transform;
        orbit.rotation = Quaternion.Euler(-10, 0, 0);
        cams.switchCamera(6);
        Frames(1);
        Near(new Vector3(350, 0, 0), orbit.eulerAngles);
        foreach (string step in new[] { "Right", "Right", "Up" }) Run("click Canvas/GameGui/OrbitControls/" + step);
        Near(new Vector3(340, 20, 0), orbit.eulerAngles);
        Run("click Canvas/GameGui/OrbitControls/Reset");
        Near(new Vector3(350, 0, 0), orbit.eulerAngles);

        // the console's mode buttons pose the X-ray camera for each mode
        setCameraTransform pose = One<setCameraTransform>();
        foreach ((string button, int mode) in new[] { ("ModeFree", 2), ("ModeTable", 1), ("ModeStand", 0) })
        {
            Run("click Console/" + button);
            Assert.Equal(pose.parents[mode], pose.transform.parent);
            Near(pose.positions[mode], pose.transform.localPosition);
            Near(Quaternion.Euler(pose.rotations[mode]) * Vector3.forward, pose.transform.localRotation * Vector3.forward);
            Assert.Equal(pose.fovs[mode], pose.GetComponent<Camera>().fieldOfView);
        }

        // a camera's own pointer messages (cameraMouseEvents on the console view): the pointer moved from
        // KvpUp straight onto KvpDown leaves the one and enters the other; a press on KvpUp released over
        // KvpDown releases KvpUp, one kVp up, and never KvpDown
        Run("key ctrl+4");
        Camera view = Camera.main;
        view.gameObject.AddComponent<cameraMouseEvents>().cam = view;
        controllerButton up = Find<controllerButton>("Console/KvpUp"), down = Find<controllerButton>("Console/KvpDown");
        up.hoverColour = down.hoverColour = Color.red;
        Run(PointAt(view, up.transform.position), PointAt(view, down.transform.position));
        Assert.Equal((up.originalColour, up.originalColour * Color.red), (up.GetComponent<Renderer>().material.color, down.GetComponent<Renderer>().material.color));
        xRaySettings settings = One<xRaySettings>();
        float kvp = settings.kvp;
        Run(PointAt(view, up.transform.position), "press", PointAt(view, down.transform.position), "release");
        Assert.Equal(kvp + 1, settings.kvp);

        // the room opened with the player's eye tilted 10 degrees down keeps that tilt
        SceneManager.LoadScene(1);
        Camera.main.transform.localRotation = Quaternion.Euler(10, 0, 0);
        Frames(1);
        Assert.Equal(10f, Deg(Camera.main.transform.localEulerAngles.x), 1);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R9_PatientSelectRotateFollowMoveSkeletonEyes()
    {
        // the eyes blink at once and look at their target after a second; the smile stays within maxSmile
        eyes eye = One<eyes>();
        expression mouth = One<expression>();
        float blink = 0, smile = 0;
        for (int i = 0; i < 25; i++)
        {
            Frames(1, 0.05f);
            blink = Mathf.Max(blink, Deg(eye.leftEyeJoint.localEulerAngles.y));
            smile = Mathf.Max(smile, Deg(mouth.leftMouth.localEulerAngles.z));
        }
        Assert.InRange(blink, 1, eye.eyeBlinkAmount);
        Assert.InRange(smile, 0.01f, mouth.maxSmile.z + 0.01f);
        Assert.True(Vector3.Angle(eye.leftEye.forward, eye.eyeTarget.position - eye.leftEye.position) < 1);
        // the smile blends on from where it is when a new one is drawn: at most 15 * 0.5 degrees a
        // second, so 0.375 a frame of 0.05 s
        float last = Deg(mouth.leftMouth.localEulerAngles.z), step = 0;
        for (int i = 0; i < 200; i++)
        {
            Frames(1, 0.05f);
            float now = Deg(mouth.leftMouth.localEulerAngles.z);
            step = Mathf.Max(step, Mathf.Abs(now - last));
            last = now;
        }
        Assert.InRange(step, 0.01f, mouth.maxSmile.z * mouth.lerpSpeed * 0.05f + 0.01f);

        // a click on the right hand selects it: the limb panel shows its name; Flex held 0.5 s turns
        // it 10 degrees, with Shift three times faster up to its 45 degree limit
        Run("click Patient/Dude/Hips/pelvisJoint/spineJoint/rightUpperArmJoint/rightForeArmJoint/rightHandJoint/rightHand");
        Frames(1);
        Assert.True(Host.Find("Canvas/LimbPanel/Part").activeSelf);
        Assert.Equal("rightHand", Find<Text>("Canvas/LimbPanel/Part/Title").text);
        bodyPart hand = Limb("rightHand");
        Run("hold Canvas/LimbPanel/Part/Flex 0.5");
        Assert.Equal(-10f, Deg(hand.eulerRotation.x), 0);
        Run("keydown shift");
        Run("hold Canvas/LimbPanel/Part/Extend 1");
        Run("keyup shift");
        Assert.Equal(45f, Deg(hand.eulerRotation.x), 0);

        // the shoulder follows the raised upper arm, the forearm twist the elbow, the chest the spine
        patientControl control = One<patientControl>();
        Transform shoulder = Limb("spine").transform.parent.Find("leftShoulder");
        Quaternion shoulderStart = shoulder.localRotation;
        Select("leftUpperArm");
        Run("hold Canvas/LimbPanel/Part/Lateral 0.5");
        Assert.Equal(-10f, Deg(Limb("leftUpperArm").eulerRotation.z), 0);
        Assert.True(Vector3.Angle(shoulderStart * Vector3.up, shoulder.localRotation * Vector3.up) > 1);
        Select("leftForeArm");
        Run("hold Canvas/LimbPanel/Part/Medial 0.5");
        Transform twist = Limb("leftForeArm").transform.parent.Find("leftForeArmTwist");
        Assert.Equal(10f, Deg(twist.localEulerAngles.x), 0);
        Select("spine");
        Run("hold Canvas/LimbPanel/Part/Flex 0.5");
        Assert.Equal(-5f, Deg(Limb("pelvis").transform.parent.Find("chest").localEulerAngles.x), 0);
        Run("hold Canvas/LimbPanel/Part/Lateral 1");
        Assert.Equal(350f, Limb("pelvis").transform.parent.Find("chest").localEulerAngles.z, 0);
        // a click on the floor hides the limb buttons with their panel
        Run("click Floor", "wait 0.05");
        Host.Execute("hold Canvas/LimbPanel/Part/Flex 0.5", screen);
        Assert.Contains("refused: Canvas/LimbPanel/Part/Flex", screen.ToString());

        // a preset puts the patient on its spot; the move panel moves and turns it within limits
        control.loadInitialPosition(0);
        topPatient top = control.patientParent;
        Run("hold Canvas/GameGui/MovePanel/Right 1");
        Assert.Equal(0.05f, top.patientOffset.x, 2);
        Run("keydown shift");
        Run("hold Canvas/GameGui/MovePanel/Right 1");
        Run("keyup shift");
        Frames(1);
        Assert.Equal(0.5f, top.patientOffset.x, 2);
        Assert.Equal(0.5f, top.transform.position.x, 2);
        Run("hold Canvas/GameGui/MovePanel/TurnRight 0.5");
        Assert.Equal(7.5f, top.patientRotation, 0);

        // the skeleton view swaps the body meshes for the bones, and back
        skeleton bones = Find<skeleton>("Patient/Skeleton");
        Run("click Canvas/GameGui/View");
        Run("click Canvas/GameGui/ViewPanel/Skeleton");
        Assert.True(bones.gameObject.activeSelf && bones.bones.All(b => b.GetComponent<MeshRenderer>().enabled) && bones.dudeParts.All(b => !b.activeSelf));
        Run("click Canvas/GameGui/View");
        Run("click Canvas/GameGui/ViewPanel/Skeleton");
        Assert.True(!bones.gameObject.activeSelf && bones.bones.All(b => !b.GetComponent<MeshRenderer>().enabled) && bones.dudeParts.All(b => b.activeSelf));

        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R9_PresetsLoadOnReleaseOverLoadAndSavedPosesComeBack()
    {
        // the list shows the positions; a release over Load loads the selected one (gap 1)
        patientControl control = One<patientControl>();
        Run("click Canvas/GameGui/Positions");
        const string Row = "Canvas/Positions/List/Content/ListButton(Clone)";
        Assert.Equal("Standing", TextAt(Row + "/Text"));
        Run("click " + Row);
        Run("click Canvas/Positions/Load");
        Assert.True(patientControl.patientInRoom);
        Assert.Equal(Host.Find("PatientSpot").transform, control.patientParent.parent);

        // a pose saved under a name joins the list (gap 3) and loads back after a change
        Select("leftUpperArm");
        Run("hold Canvas/LimbPanel/Part/Lateral 0.5");
        Run("hold Canvas/GameGui/MovePanel/Right 1");
        Run("type Canvas/Positions/Name Arm out");
        Run("click Canvas/Positions/Save");
        Assert.Equal(new[] { "Standing", "Supine", "Arm out" }, Find<scrollList>("Canvas/Positions/List").itemsList.Select(i => i.text));
        Run("click " + Row);
        Run("click Canvas/Positions/Load");
        Assert.Equal(0f, Limb("leftUpperArm").eulerRotation.z, 1);
        Assert.Equal(0f, control.patientParent.patientOffset.x, 3);
        Run("show Canvas/Positions/List");
        Assert.Contains(Row + "#3/Text: Arm out", screen.ToString());
        Run("click " + Row + "#3");
        Run("click Canvas/Positions/Load");
        Frames(1);
        Assert.Equal(-10f, Deg(Limb("leftUpperArm").eulerRotation.z), 0);
        Assert.Equal(-10f, Deg(Limb("leftUpperArm").transform.parent.localEulerAngles.z), 0);
        Assert.Equal(0.05f, control.patientParent.patientOffset.x, 2);

        // Delete takes the selected preset off the saved list
        initialPositions saved = One<initialPositions>();
        Assert.Equal(3, saved.patientPositions.Count);
        Run("click Canvas/Positions/Delete");
        Assert.Equal(new[] { "Standing", "Supine" }, Find<scrollList>("Canvas/Positions/List").itemsList.Select(i => i.text));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void GoldViewTurnsTheUpperArmsToTheStandardAndBack()
    {
        patientControl control = One<patientControl>();
        control.loadInitialPosition(0);
        xRayStandard standard = One<xRayStandard>();
        standard.markerIDs = standard.settings.markerIDs;
        standard.markerPositions = standard.settings.markerPositions;
        standard.markerRotations = standard.settings.markerRotations;
        standard.bodyPartRot = new Vector4[One<patient>().limbs.Length];
        int arm = System.Array.IndexOf(One<patient>().limbs, Limb("rightUpperArm").gameObject);
        standard.bodyPartRot[arm] = new Vector4(0, 0, 40, 0);
        One<standardsManager>().displayGold();
        Host.Frames(0.6f);
        Assert.Equal(40f, Limb("rightUpperArm").eulerRotation.z, 1);
        Assert.Equal(40f, Limb("rightUpperArm").transform.parent.localEulerAngles.z, 1);
        Run("click Canvas/GameGui/MovePanel");
        Frames(1);
        Assert.False(standardsManager.goldBool);
        Assert.Equal(0f, Deg(Limb("rightUpperArm").transform.parent.localEulerAngles.z), 1);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void ScrollListDropsASelectedRowPastTheEnd()
    {
        Run("click Canvas/GameGui/Positions");
        scrollList list = Find<scrollList>("Canvas/Positions/List");
        list.selectedRow = list.itemsList.Count;
        Frames(1);
        Assert.Equal(-1, list.selectedRow);
    }

    [Fact]
    public void R10_MonitorPlacedOnTheRailSnappedToItsLine()
    {
        placeObject place = One<placeObject>();
        Run("click Canvas/GameGui/View");
        Run("click Canvas/GameGui/ViewPanel/Place monitor");
        Assert.True(place.placingObject && placeObject.placing);
        Assert.False(Host.Find("Canvas/GameGui/MovePanel").activeSelf);

        // the mouse over the rail's wall at (1.5, 1.9): the nearest point of its line is (1.5, 1.8, -1.5)
        Run(PointAt(Camera.main, new Vector3(1.5f, 1.9f, -1.55f)));
        Near(new Vector3(1.5f, 1.8f, -1.5f), Host.Find("Monitor").transform.position);

        // a release over the room ends placing
        Run("press", "release");
        Frames(1);
        Assert.False(place.placingObject || placeObject.placing);
        Assert.True(Host.Find("Canvas/GameGui/MovePanel").activeSelf);

        // Place monitor again cancels placing, and the move panel comes back
        Run("click Canvas/GameGui/View", "click Canvas/GameGui/ViewPanel/Place monitor");
        Run("click Canvas/GameGui/View", "click Canvas/GameGui/ViewPanel/Place monitor");
        Frames(1);
        Assert.False(place.placingObject || placeObject.placing);
        Assert.True(Host.Find("Canvas/GameGui/MovePanel").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R11_TubeLoweredOntoTheTableStopsBacksOffAndWarns()
    {
        machineGeneral machine = One<machineGeneral>();
        noPhysicsCollisionManager manager = One<noPhysicsCollisionManager>();
        Transform column = machine.machineParts[1].transform;
        Collider head = machine.machineParts[2].GetComponent<Collider>(), top = machine.machineParts[5].GetComponent<Collider>();
        // at rest the head touches its column and collimator, ignored pairs: no collision
        Assert.Contains(machine.machineParts[3].GetComponent<Collider>(), manager.objectsToIgnore);
        Assert.False(manager.collisionHappening || head.GetComponent<noPhysicsCollision>().colliding);

        // the column's Down button held 1.5 s would lower it 0.375; the head meets the table top first
        float start = column.localPosition.y;
        Run("key 5");
        Frames(1);
        Run("click ControllerTubeColumn/Model/Lock");
        Run("press Canvas/GameGui/Controls/TubeColumn/yMinus");
        bool flashed = false;
        for (int i = 0; i < 90; i++)
        {
            EngineHost.Frame(Host.Step);
            flashed |= manager.warning.red.gameObject.activeSelf;
        }
        Assert.False(machine.machineParts[1].moveYon);
        Run("release");
        Assert.True(flashed && manager.bumpSound.isPlaying);
        Assert.False(manager.collisionHappening || manager.warning.red.gameObject.activeSelf);
        Assert.InRange(column.localPosition.y, start - 0.3f, start - 0.2f);
        Assert.InRange(head.bounds.min.y - top.bounds.max.y, 0, 0.03f);

        // the player walking into the tube head sets off no warning: the machine ignores the player
        Run("keydown w");
        for (int i = 0; i < 50; i++)
        {
            EngineHost.Frame(Host.Step);
            flashed = manager.warning.red.gameObject.activeSelf || manager.collisionHappening;
            if (flashed) break;
        }
        Run("keyup w");
        Assert.True(Player.GetComponent<Collider>().bounds.Intersects(head.bounds));
        Assert.False(flashed);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R12_LightSwitchesToggleTheRoom()
    {
        roomLights lights = One<roomLights>();
        Run("click Lights/LightSwitch");
        Assert.False(lights.lightsOn || Host.Find("Lights/CeilingLights").activeSelf);
        Assert.True(Host.Find("Lights/NightLights").activeSelf);
        Assert.Equal(-1, Find<Renderer>("Lights/Walls").lightmapIndex);
        Assert.False(Find<Renderer>("Lights/Cabinet").useLightProbes);
        Run("click Lights/LightSwitch");
        Assert.True(lights.lightsOn && Host.Find("Lights/CeilingLights").activeSelf && Find<Renderer>("Lights/Cabinet").useLightProbes);
        Assert.False(Host.Find("Lights/NightLights").activeSelf);
        Assert.Equal(0, Find<Renderer>("Lights/Walls").lightmapIndex);

        Run("click Lights/XRayLightSwitch");
        Assert.True(Host.Find("Lights/XRayLight").activeSelf);
        Run("click Lights/XRayLightSwitch");
        Assert.False(Host.Find("Lights/XRayLight").activeSelf);

        // the CT room's lasers turn the room light off, and back
        SceneManager.LoadScene(2);
        Frames(2);
        Run("click Room/LaserSwitch");
        Assert.True(Host.Find("Room/LaserAxial").activeSelf && !Host.Find("Room/CeilingLights").activeSelf);
        Run("click Room/LaserSwitch");
        Assert.True(!Host.Find("Room/LaserAxial").activeSelf && Host.Find("Room/CeilingLights").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void R13_ComboBoxDropDownFormTabCycleAndMultiCheckBox()
    {
        // the combo box's drop-down opens over the form; an option sets the choice and the camera
        Run("click Canvas/GameGui/ViewOptions");
        Run("click Canvas/ViewOptions/CameraView/Open");
        Frames(1);
        Run("click Canvas/ViewOptions/CameraViewOptions/OrbitCamera");
        Assert.Equal(6, Find<comboBox>("Canvas/ViewOptions/CameraView").selection);
        Assert.Equal("OrbitCamera", Find<Text>("Canvas/ViewOptions/CameraView/Selected").text);
        Assert.True(Host.Find("OrbitCamera").activeSelf);
        Assert.False(Host.Find("Canvas/ViewOptions/CameraView/CameraViewOptions").activeSelf);

        // the form opened on top drags by its header while moveable, and closes
        form options = Find<form>("Canvas/ViewOptions");
        Assert.Equal(options.transform.parent.childCount - 1, options.transform.GetSiblingIndex());
        string[] drag = { "mouse 500 500", "press Canvas/ViewOptions/Header", "mouse 540 480", "release", "show Canvas/ViewOptions" };
        foreach (string c in drag) Run(c);
        Assert.Contains("Canvas/ViewOptions [place]: at (40, -20)", screen.ToString());
        options.moveable = false;
        options.refreshForm();
        foreach (string c in drag) Run(c);
        Assert.Equal(new Vector2(40, -20), options.GetComponent<RectTransform>().anchoredPosition);

        // Skeleton on turns Body off; Skeleton off again brings the first, Body, back on
        Toggle body = Find<Toggle>("Canvas/ViewOptions/Body"), bones = Find<Toggle>("Canvas/ViewOptions/Skeleton");
        Run("click Canvas/ViewOptions/Skeleton");
        Assert.True(bones.isOn && !body.isOn && Host.Find("Patient/Skeleton").activeSelf);
        Run("click Canvas/ViewOptions/Skeleton");
        Assert.True(body.isOn && !bones.isOn && !Host.Find("Patient/Skeleton").activeSelf);
        Run("click Canvas/ViewOptions/Close");
        Assert.False(options.gameObject.activeSelf);

        // the View menu takes its widest option's width and closes on release
        Run("click Canvas/GameGui/View");
        Frames(1);
        Assert.Equal(160, Find<RectTransform>("Canvas/GameGui/ViewPanel").sizeDelta.x);
        Assert.Equal(160, Find<LayoutElement>("Canvas/GameGui/ViewPanel/Room view").minWidth);
        Run("click Canvas/GameGui/MovePanel");
        Assert.False(Host.Find("Canvas/GameGui/ViewPanel").activeSelf);

        // Tab and Shift+Tab move through the positions form's fields, wrapping at both ends
        Run("click Canvas/GameGui/Positions");
        Run("click Canvas/Positions/Name");
        Run("key tab");
        Assert.Equal("Save", Selected);
        Run("key shift+tab");
        Assert.Equal("Name", Selected);
        for (int i = 0; i < 3; i++) Run("key tab");
        Assert.Equal("Close", Selected);
        Run("key shift+tab");
        Assert.Equal("Delete", Selected);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
