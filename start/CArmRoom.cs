// Build index 3, the C-arm room: built in code as its absent scene would hold it.
using System.Reflection;
using Quavoro.CA;
using Quavoro.Score;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void CArmRoom()
    {
        Build.Add<cArmManager>("CArmManager");
        GameObject standardObj = Build.Obj("Standard");
        standardObj.tag = "standardControl";
        cArmStandard standard = standardObj.AddComponent<cArmStandard>();

        // the shared room parts (temporary until RoomCommon)
        Build.EventSystem();
        GameObject body = Build.Obj("Player");
        body.AddComponent<Rigidbody>();
        body.AddComponent<FirstPersonMovement>();
        Camera main = Build.Camera("Main Camera", body.transform, true);
        Set(main.gameObject.AddComponent<FirstPersonLook>(), "character", body.transform);
        Build.Add<inputManager>("InputManager");
        cameraManager cams = Build.Add<cameraManager>("CameraManager");
        cams.cameraGOs = new GameObject[7];
        cams.cameraGOs[0] = main.gameObject;
        for (int i = 1; i < 7; i++) cams.cameraGOs[i] = Build.Camera("Camera" + (i + 1), cams.transform, true).gameObject;
        Transform canvas = Build.Canvas("Canvas").transform;
        Build.Add<CAScore>("Score");
        QuavoroScoreDisplay scoreDisplay = Build.Add<QuavoroScoreDisplay>("ScoreDisplay", canvas);
        scoreDisplay.scorePanel = Build.Panel(canvas, "ScorePanel", false).GetComponent<RectTransform>();
        scoreDisplay.scorePanel.gameObject.AddComponent<CanvasGroup>();
        scoreDisplay.scoreText = Build.Text(scoreDisplay.scorePanel, "Score");
        scoreDisplay.hintText = Build.Text(scoreDisplay.scorePanel, "Hint");
        Transform bed = Build.Obj("Bed").transform;
        Transform headFirst = Build.Obj("HeadFirst", bed).transform;
        GameObject top = Build.Obj("Patient");
        topPatient patientTop = top.AddComponent<topPatient>();
        patient dude = Build.Add<patient>("Body", top.transform);
        dude.baseJoint = Build.Obj("Hips", dude.transform).transform;
        goldPatient patientGold = dude.gameObject.AddComponent<goldPatient>();
        GameObject skeleObj = Build.Obj("Skeleton", top.transform);
        skeleton skele = skeleObj.AddComponent<skeleton>();
        patientControl patients = Build.Add<patientControl>("PatientControl");
        patients.gameObject.AddComponent<patientPosition>();
        patients.currentPatient = dude;
        patients.patientParent = patientTop;
        patients.initialPositionsList = Build.Obj("InitialPositions");
        patients.initialPositionsList.AddComponent<patientPosition>().parent = headFirst;
        Transform leftFoot = Build.Obj("LeftFoot", dude.transform).transform, rightFoot = Build.Obj("RightFoot", dude.transform).transform;
        leftFoot.localPosition = new Vector3(-0.1f, 0, 0.9f);
        rightFoot.localPosition = new Vector3(0.1f, 0, 0.9f);

        // the C-arm: settings, controls and the exposure, whose prep timer takeCArmXray advances itself
        GameObject carm = Build.Obj("CArm");
        cArmSettings settings = carm.AddComponent<cArmSettings>();
        takeXray xray = carm.AddComponent<takeXray>();
        carm.AddComponent<AudioSource>().clip = new AudioClip();
        takeCArmXray cxray = carm.AddComponent<takeCArmXray>();
        cArmControls controls = carm.AddComponent<cArmControls>();
        carm.AddComponent<disableAfterStart>().target = xray;
        controls.xRay = settings;
        controls.patient = patients;
        controls.patientGold = patientGold;
        xray.firstPass = new Material(Shader.Find("XRay/FirstPass"));
        xray.defaultMaterial = new Material(Shader.Find("Standard"));
        xray.xRayMaterial = new Material(Shader.Find("XRay/XRay"));
        xray.xRayFinalMaterial = new Material(Shader.Find("XRay/Final"));
        xray.blankShader = Shader.Find("XRay/Blank");
        xray.xRayTex1 = new RenderTexture(64, 64, 24);
        xray.xRayTex2 = new RenderTexture(64, 64, 24);
        xray.xRayTex3 = new RenderTexture(64, 64, 24);
        xray.xRayTex4 = controls.xrayTex = new RenderTexture(64, 64, 24);
        xray.xRayMaskTex = new RenderTexture(64, 64, 24);
        controls.xrayCopy = new RenderTexture(64, 64, 24);
        xray.exposureCurve = new AnimationCurve(new Keyframe(1, 0), new Keyframe(120, 1));
        xray.noiseTileCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(100, 4));
        xray.noiseFadeCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(100, 0));
        xray.skeleton = skeleObj;
        xray.dude = dude.gameObject;

        // the machine: base, column, arm and C, each with a controller whose buttons move it
        machineGeneral machine = carm.AddComponent<machineGeneral>();
        (string name, Vector3 move, Vector3 rotate)[] parts =
        {
            ("Base", new Vector3(0, 0, 1), Vector3.zero), ("Column", new Vector3(0, 1, 0), Vector3.zero),
            ("Arm", new Vector3(0, 0, 1), Vector3.zero), ("C", Vector3.zero, new Vector3(0, 0, 1)),
        };
        patients.machine = machine;
        machine.machineParts = new machinePart[parts.Length];
        machine.controllers = new controller[parts.Length];
        Transform partParent = carm.transform;
        for (int i = 0; i < parts.Length; i++)
        {
            machinePart part = Solid(parts[i].name, partParent).AddComponent<machinePart>();
            machine.machineParts[i] = part;
            partParent = part.transform;
            controller c = machine.controllers[i] = Build.Add<controller>(parts[i].name + "Controller", carm.transform);
            for (int s = -1; s <= 1; s += 2)
            {
                controllerButton b = Solid(s < 0 ? "Minus" : "Plus", c.transform).AddComponent<controllerButton>();
                b.machinePart = part.transform;
                b.moveSpeed = parts[i].move * s;
                b.rotateSpeed = parts[i].rotate * s;
            }
        }
        machinePart cPart = machine.machineParts[3];
        cPart.limitRot = true;
        cPart.rotMin = new Vector3(0, 0, -90);
        cPart.rotMax = new Vector3(0, 0, 90);
        Build.Add<cSupport>("Support", machine.machineParts[2].transform).cArm = cPart;
        Build.Add<trolleyWheel>("Wheel", machine.machineParts[0].transform).parent = machine.machineParts[0].transform;
        lcdText lcd = Build.UI("LCD", machine.machineParts[1].transform).AddComponent<Text>().gameObject.AddComponent<lcdText>();
        lcd.xRayHead = cPart.transform;
        lcd.xRay = settings;

        // the collimator on the C: shutters, iris and light, and the x-ray camera whose view follows zoom
        shutters collimator = Build.Add<shutters>("Collimator", cPart.transform);
        collimator.shutterRotator = Build.Obj("Rotator", collimator.transform).transform;
        collimator.leftShutter = Build.Obj("LeftShutter", collimator.shutterRotator).transform;
        collimator.rightShutter = Build.Obj("RightShutter", collimator.shutterRotator).transform;
        collimator.leftShutter.localPosition = new Vector3(0, 0, 0.1f);
        collimator.shutterMax = 0.01f;
        collimator.iris = new[] { Build.Obj("Iris1", collimator.transform).transform, Build.Obj("Iris2", collimator.transform).transform };
        collimator.lightParent = Build.Obj("Light", collimator.transform).transform;
        collimator.lightZooms = new[] { 0f, 0.05f, 0.1f };
        collimator.cameraAngles = new[] { 30f, 22f, 15f };
        collimator.xrayCamera = xray.xRayCamera = Build.Camera("XRayCamera", cPart.transform);
        xray.xRayCamera.enabled = false;
        GameObject mask = Solid("Mask", cPart.transform);
        mask.SetActive(false);
        xray.standMask = xray.tableMask = xray.freeMask = mask;

        // the panel: exposure and image buttons (3D, clicked or held), LEDs and the monitor light
        Transform panel = Build.Obj("CArmPanel").transform;
        (string name, System.Type type, float speed, bool reset)[] buttons =
        {
            ("Prep", typeof(carmBPrep), 0, false), ("Expose", typeof(carmBExpose), 0, false),
            ("Single", typeof(carmButtonMode), 0, false), ("Screen", typeof(carmButtonMode), 1, false), ("Zoom", typeof(carmZoom), 0, false),
            ("ShutterOpen", typeof(carmBShutterMove), -1, false), ("ShutterClose", typeof(carmBShutterMove), 1, false), ("ShutterReset", typeof(carmBShutterMove), 0, true),
            ("ShutterLeft", typeof(carmBShutterRotate), -1, false), ("ShutterRight", typeof(carmBShutterRotate), 1, false), ("ShutterRotReset", typeof(carmBShutterRotate), 0, true),
            ("IrisOpen", typeof(carmBIris), -1, false), ("IrisClose", typeof(carmBIris), 1, false), ("IrisReset", typeof(carmBIris), 0, true),
            ("RotateLeft", typeof(carmBRotate), -1, false), ("RotateRight", typeof(carmBRotate), 1, false), ("RotateReset", typeof(carmBRotate), 0, true),
            ("Darker", typeof(carmBBrightness), -1, false), ("Brighter", typeof(carmBBrightness), 1, false), ("BrightReset", typeof(carmBBrightness), 0, true),
            ("FlipH", typeof(carmBflipH), 0, false), ("FlipV", typeof(carmBflipV), 0, false), ("Copy", typeof(carmBCopy), 0, false),
        };
        foreach (var b in buttons)
        {
            Component c = Solid(b.name, panel).AddComponent(b.type);
            if (c is carmButtonMode m) m.mode = (int)b.speed;
            else if (b.speed != 0 || b.reset) { Set(c, "speed", b.speed); Set(c, "reset", b.reset); }
        }
        for (int i = 0; i < 2; i++)
        {
            cArmLed led = Solid(i == 0 ? "PrepLed" : "XrayLed", panel).AddComponent<cArmLed>();
            led.prepOrXray = i == 0;
            led.onColour = i == 0 ? Color.green : Color.red;
            led.xRay = cxray;
        }
        monitorLight light = Solid("MonitorLight", panel).AddComponent<monitorLight>();
        light.xRay = cxray;
        light.onMaterial = new Material(Shader.Find("Light/On"));
        light.offMaterial = new Material(Shader.Find("Light/Off"));

        // the monitor: the image with its brightness material, flips, rotation, shutter and iris overlay, the copy
        Transform monitor = Build.Canvas("Monitor").transform;
        displayCarmXray display = monitor.gameObject.AddComponent<displayCarmXray>();
        display.imageRotText = Build.Text(monitor, "Rotation");
        display.imageBrightText = Build.Text(monitor, "Brightness");
        display.imageFlip = Build.UI("Flip", monitor).transform;
        display.xrayImage = Build.UI("Image", display.imageFlip).AddComponent<RawImage>();
        display.xrayImage.texture = xray.xRayTex4;
        display.xrayImage.material = new Material(Shader.Find("CArm/Brightness"));
        display.backgroundMat = new Material(Shader.Find("CArm/Brightness"));
        display.flipH = Build.UI("FlipH", monitor).AddComponent<Image>();
        display.flipV = Build.UI("FlipV", monitor).AddComponent<Image>();
        display.shutterRotate = Build.UI("Shutters", monitor).transform;
        display.leftShutter = Build.UI("Left", display.shutterRotate).transform;
        display.rightShutter = Build.UI("Right", display.shutterRotate).transform;
        display.leftShutter.localPosition = new Vector3(-300, 0, 0);
        display.irisParent = Build.UI("Iris", monitor).transform;
        display.irisCurve = new AnimationCurve(new Keyframe(0, 2), new Keyframe(1, 0.3f));
        display.irisRotMinMax = new Vector2(0, 90);
        Build.UI("Copy", monitor).AddComponent<RawImage>().texture = controls.xrayCopy;
        xRayGUIdisplay gui = Build.UI("XRayImage", monitor).AddComponent<xRayGUIdisplay>();
        gui.gameObject.AddComponent<RawImage>();
        gui.xRay = xray;
        Build.UI("Logo", monitor).AddComponent<Image>().gameObject.AddComponent<flippedLogo>().xrayDisplay = gui;

        // the bed sections, with the stirrups that show when a leg or foot section is down
        hideBedParts sections = bed.gameObject.AddComponent<hideBedParts>();
        sections.head = Solid("HeadSection", bed);
        sections.legs = Solid("LegSection", bed);
        sections.feet = Solid("FootSection", bed);
        stirrups stirrup = Build.Add<stirrups>("Stirrups", bed);
        stirrup.legSection = sections.legs;
        stirrup.footSection = sections.feet;
        stirrup.legSectionPos = 0.4f;
        stirrup.footSectionPos = 0.8f;
        stirrup.poleParent = Build.Obj("Poles", stirrup.transform).transform;
        stirrup.patient = patientTop;
        stirrup.headFirst = headFirst;
        stirrup.leftFoot = leftFoot;
        stirrup.rightFoot = rightFoot;
        stirrup.partsInvolved = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            Transform pole = Solid(i == 0 ? "LeftPole" : "RightPole", stirrup.poleParent).transform;
            pole.localPosition = new Vector3(0, 0, i == 0 ? -0.2f : 0.2f);
            Transform slider = Build.Obj("Slider", pole).transform, secondary = Build.Obj("Secondary", slider).transform, shoe = Solid("Shoe", pole).transform;
            stirrup.partsInvolved[i] = pole.gameObject;
            if (i == 0) { stirrup.leftPole = pole; stirrup.leftSlider = slider; stirrup.leftSecondary = secondary; stirrup.leftShoe = shoe; }
            else { stirrup.rightPole = pole; stirrup.rightSlider = slider; stirrup.rightSecondary = secondary; stirrup.rightShoe = shoe; }
        }

        // the surgeon, moved along the path's points by the held buttons
        surgeonPosition surgeon = Solid("Surgeon", null).AddComponent<surgeonPosition>();
        Transform path = Build.Obj("SurgeonPath").transform;
        Vector3[] points = { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(1, 0, 1) };
        surgeon.linePoints = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            surgeon.linePoints[i] = Build.Obj("P" + i, path).transform;
            surgeon.linePoints[i].localPosition = points[i];
        }

        // the room's C-arm panel in the game GUI: bed sections and surgeon position
        Transform armGui = Build.UI("CArmGui", canvas).transform;
        Build.Button(armGui, "HeadSection", controls.toggleHeadSection, "Head section");
        Build.Button(armGui, "LegSection", controls.toggleLegSection, "Leg section");
        Build.Button(armGui, "FootSection", controls.toggleFootSection, "Foot section");
        for (int s = -1; s <= 1; s += 2)
        {
            float speed = s;
            EventTrigger t = Build.Button(armGui, s < 0 ? "SurgeonLeft" : "SurgeonRight", null, s < 0 ? "<" : ">").gameObject.AddComponent<EventTrigger>();
            Trigger(t, EventTriggerType.PointerDown, () => surgeon.startMove(speed));
            Trigger(t, EventTriggerType.PointerUp, surgeon.stopMove);
        }

        // hotkeys and the room's props
        cArmHotkeys keys = Build.Add<cArmHotkeys>("Hotkeys");
        keys.machine = machine;
        keys.camera = cams;
        keys.skele = skele;
        keys.patient = patients;
        Transform heart = Build.Canvas("HeartMonitor").transform;
        heartRate rate = heart.gameObject.AddComponent<heartRate>();
        rate.image = Build.UI("Trace", heart).AddComponent<RawImage>();
        rate.rateText = Build.Text(heart, "Rate");
        rate.rateText2 = Build.Text(heart, "Rate2");
        Build.Text(heart, "Clock").gameObject.AddComponent<digitalClock>();
        clock wallClock = Build.Add<clock>("Clock");
        wallClock.hourHand = Build.Obj("Hour", wallClock.transform).transform;
        wallClock.minuteHand = Build.Obj("Minute", wallClock.transform).transform;
        wallClock.secondHand = Build.Obj("Second", wallClock.transform).transform;
        monitorStandRotation stand = Build.Add<monitorStandRotation>("MonitorStand");
        stand.child = Build.Obj("Monitors", stand.transform).transform;
        controllerDial dial = Solid("Dial", panel).AddComponent<controllerDial>();
        dial.rotationAxis = Vector3.forward;
        Build.Add<worldDialRotation>("DialFace", panel).dial = dial;
        Build.Add<shutter>("LightField", cPart.transform).dial = dial;

        standard.settings = settings;
        standard.machine = machine;
        standard.patientControl = patients;
        loadLockedObjects locked = carm.AddComponent<loadLockedObjects>();
        locked.ignore = true;
        locked.cGold = standard;
        locked.partsToMove = new[] { machine.machineParts[0], machine.machineParts[1] };
        goldCArm goldArm = carm.AddComponent<goldCArm>();
        goldArm.cGold = standard;
        goldArm.cArmXray = cxray;
        carm.AddComponent<showGold>();
    }

    // a placeholder part: a blank mesh and a box collider
    static GameObject Solid(string name, Transform parent)
    {
        GameObject g = Build.Obj(name, parent);
        g.AddComponent<MeshRenderer>();
        g.AddComponent<BoxCollider>();
        return g;
    }

    // sets an inspector field by name, public or serialized
    static void Set(Component c, string field, object value)
    {
        c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
    }

    static void Trigger(EventTrigger t, EventTriggerType id, UnityEngine.Events.UnityAction action)
    {
        EventTrigger.Entry e = new EventTrigger.Entry { eventID = id };
        e.callback.AddListener(d => action());
        t.triggers.Add(e);
    }
}

// The scene's takeXray box unchecked once it has started: takeCArmXray advances its prep timer itself
[DefaultExecutionOrder(10000)]
public class disableAfterStart : MonoBehaviour
{
    public Behaviour target;

    void Start() { target.enabled = false; }
}
