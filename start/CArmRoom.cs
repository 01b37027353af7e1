// Build index 3, the C-arm room: built in code as its absent scene would hold it.
using Quavoro.CA;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void CArmRoom()
    {
        Room r = BuildRoom("carm", typeof(cArmMenus), typeof(cArmStandard), null, null, "CArmView", "MonitorView", "TopView", "SideView", "SurgeonView", "PanelView");
        cArmStandard standard = (cArmStandard)r.standard;
        cArmMenus menus = (cArmMenus)r.menus;
        Build.Add<cArmManager>("CArmManager");
        Transform bed = Build.Obj("Bed").transform;
        bed.position = new Vector3(0, 0.8f, 0);
        Transform headFirst = Build.Obj("HeadFirst", bed).transform, feetFirst = Build.Obj("FeetFirst", bed).transform;
        feetFirst.localRotation = Quaternion.Euler(0, 180, 0);

        // the machine first, then the patient lying on the bed, posed with the positions form and
        // the limb and move panels; its patientControl is made (and so starts) before cArmControls,
        // whose Start loads position 0
        GameObject carm = Build.Obj("CArm");
        carm.transform.position = new Vector3(1.2f, 0, 0);
        machineGeneral machine = carm.AddComponent<machineGeneral>();
        patientControl patients = Patient(r, machine, Vector3.zero, new[] { "Supine head first", "Supine feet first" });
        patientPosition[] positions = patients.initialPositionsList.GetComponents<patientPosition>();
        positions[0].parent = headFirst;
        positions[1].parent = feetFirst;
        // lying face up along the bed, head on the head section and feet on the leg section; FeetFirst turns them round
        foreach (patientPosition pos in positions)
        {
            pos.position = new Vector3(0, 0.1f, pos == positions[0] ? 0.9f : -0.9f);
            pos.rotation = new Vector3(-90, 0, 0);
        }
        PatientParts(r);
        goldPatient patientGold = r.patient.gameObject.AddComponent<goldPatient>();
        Build.Add<CAScore>("CAScore");

        // the C-arm: settings, controls and the exposure; takeXray and takeCArmXray both advance the
        // prep timer
        cArmSettings settings = carm.AddComponent<cArmSettings>();
        takeXray xray = carm.AddComponent<takeXray>();
        carm.AddComponent<AudioSource>().clip = new AudioClip();
        takeCArmXray cxray = carm.AddComponent<takeCArmXray>();
        cArmControls controls = carm.AddComponent<cArmControls>();
        controls.xRay = standard.settings = settings;
        controls.patient = patients;
        controls.patientGold = patientGold;
        Exposure(xray, r, 64);
        controls.xrayTex = xray.xRayTex4;
        controls.xrayCopy = new RenderTexture(64, 64, 24);

        // the parts (trolley, column, arm, C), each with a controller whose two buttons move it, seen
        // by the controller camera
        Camera controllerCam = ControllerCamera();
        (string name, Vector3 pos, Vector3 move, Vector3 rotate)[] parts =
        {
            ("Trolley", Vector3.zero, Vector3.forward, Vector3.zero), ("Column", new Vector3(0, 0.6f, 0), Vector3.up, Vector3.zero),
            ("Arm", new Vector3(-0.4f, 0.5f, 0), Vector3.right, Vector3.zero), ("C", new Vector3(-0.8f, 0, 0), Vector3.zero, Vector3.forward),
        };
        machine.machineParts = new machinePart[parts.Length];
        machine.controllers = new controller[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            machinePart part = machine.machineParts[i] = Box(parts[i].name, i == 0 ? carm.transform : machine.machineParts[i - 1].transform, parts[i].pos, Vector3.one).AddComponent<machinePart>();
            controller c = machine.controllers[i] = ModelController(parts[i].name + "Controller", carm.transform, controllerCam);
            for (int s = -1; s <= 1; s += 2)
            {
                controllerButton b = Box(s < 0 ? "Minus" : "Plus", c.controllerModel.transform, new Vector3(0.1f * s, 0, 0), Vector3.one * 0.05f).AddComponent<controllerButton>();
                b.machinePart = part.transform;
                b.moveSpeed = parts[i].move * s;
                b.rotateSpeed = parts[i].rotate * s;
            }
        }
        machinePart cPart = machine.machineParts[3];
        cPart.limitRot = true;
        cPart.rotMin = new Vector3(0, 0, -90);
        cPart.rotMax = new Vector3(0, 0, 90);
        // the C stands across the bed, thin along it, so the patient lying through it can be clicked
        cPart.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
        // the support takes over the C's turn past -45 degrees, from its own rest angle 0: it
        // follows at the C's angle + 45, so it starts at 0 with no jump
        cSupport support = Build.Add<cSupport>("CSupport", machine.machineParts[2].transform);
        support.cArm = cPart;
        support.startSlideRot = -45;
        Build.Add<trolleyWheel>("Wheel", machine.machineParts[0].transform).parent = machine.machineParts[0].transform;
        lcdText lcd = Build.Text(machine.machineParts[1].transform, "LCD").gameObject.AddComponent<lcdText>();
        lcd.xRayHead = cPart.transform;
        lcd.xRay = settings;
        // the readout on the trolley: kVp, mAs, zoom step and mode
        bodyText readout = Build.Add<bodyText>("BodyText", machine.machineParts[0].transform);
        readout.xRay = settings;
        readout.kvpText = Build.Text(readout.transform, "Kvp");
        readout.masText = Build.Text(readout.transform, "Mas");
        readout.zoomText = Build.Text(readout.transform, "Zoom");
        readout.modeText = Build.Text(readout.transform, "Mode");
        readout.zoomTexts = new[] { "Normal", "Zoom 1", "Zoom 2" };
        readout.modeTexts = new[] { "Single", "Screen" };

        // the collimator on the C: shutters, iris and light, and the X-ray camera whose view follows zoom
        shutters collimator = Build.Add<shutters>("Collimator", cPart.transform);
        collimator.transform.localPosition = new Vector3(0, -0.5f, 0);
        collimator.shutterRotator = Build.Obj("Rotator", collimator.transform).transform;
        collimator.leftShutter = Build.Obj("LeftShutter", collimator.shutterRotator).transform;
        collimator.rightShutter = Build.Obj("RightShutter", collimator.shutterRotator).transform;
        collimator.leftShutter.localPosition = new Vector3(0, 0, 0.1f);
        collimator.iris = new[] { Build.Obj("Iris1", collimator.transform).transform, Build.Obj("Iris2", collimator.transform).transform };
        collimator.lightParent = Build.Obj("Light", collimator.transform).transform;
        collimator.lightZooms = new[] { 0f, 0.05f, 0.1f };
        collimator.cameraAngles = new[] { 30f, 22f, 15f };
        collimator.xrayCamera = xray.xRayCamera = Build.Camera("XRayCamera", collimator.transform);
        xray.xRayCamera.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        xray.xRayCamera.enabled = false;
        xray.standMask = xray.tableMask = xray.freeMask = Box("Mask", collimator.transform, Vector3.zero, Vector3.one * 0.3f, 14);
        xray.standMask.SetActive(false);

        // the panel on the monitor cart: exposure and image buttons, clicked or held, LEDs, monitor light
        Transform panel = Build.Obj("CArmPanel").transform;
        panel.position = new Vector3(-1.5f, 1, 0.8f);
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
        for (int i = 0; i < buttons.Length; i++)
        {
            Component c = Box(buttons[i].name, panel, new Vector3(0.08f * (i % 6), -0.08f * (i / 6), 0), new Vector3(0.06f, 0.06f, 0.02f)).AddComponent(buttons[i].type);
            if (c is carmButtonMode m) m.mode = (int)buttons[i].speed;
            else if (buttons[i].speed != 0 || buttons[i].reset) { Set(c, "speed", buttons[i].speed); Set(c, "reset", buttons[i].reset); }
        }
        for (int i = 0; i < 2; i++)
        {
            cArmLed led = Box(i == 0 ? "PrepLed" : "XrayLed", panel, new Vector3(0.08f * i, 0.08f, 0), Vector3.one * 0.02f).AddComponent<cArmLed>();
            led.prepOrXray = i == 0;
            led.onColour = i == 0 ? Color.green : Color.red;
            led.xRay = cxray;
        }
        monitorLight light = Box("MonitorLight", panel, new Vector3(0, 0.5f, 0), new Vector3(0.05f, 0.02f, 0.02f)).AddComponent<monitorLight>();
        light.xRay = cxray;
        light.onMaterial = new Material(Shader.Find("Light/On"));
        light.offMaterial = new Material(Shader.Find("Light/Off"));
        controllerDial dial = Box("Dial", panel, new Vector3(0.5f, 0, 0), Vector3.one * 0.05f).AddComponent<controllerDial>();
        dial.rotationAxis = Vector3.forward;
        dial.rotationMulti = 360;
        Build.Add<worldDialRotation>("DialFace", panel).dial = dial;
        Build.Add<shutter>("LightField", collimator.transform).dial = dial;

        // the monitor: the image with its brightness material, flips, rotation, shutter and iris
        // overlay, the copied image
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

        // the bed sections, with the stirrups that show when a leg or foot section is down
        hideBedParts sections = bed.gameObject.AddComponent<hideBedParts>();
        sections.head = Box("HeadSection", bed, new Vector3(0, 0, -0.8f), new Vector3(0.6f, 0.05f, 0.4f));
        Box("TorsoSection", bed, Vector3.zero, new Vector3(0.6f, 0.05f, 1.2f));
        sections.legs = Box("LegSection", bed, new Vector3(0, 0, 0.8f), new Vector3(0.6f, 0.05f, 0.4f));
        sections.feet = Box("FootSection", bed, new Vector3(0, 0, 1.2f), new Vector3(0.6f, 0.05f, 0.4f));
        stirrups stirrup = Build.Add<stirrups>("Stirrups", bed);
        stirrup.legSection = sections.legs;
        stirrup.footSection = sections.feet;
        stirrup.legSectionPos = 0.4f;
        stirrup.footSectionPos = 0.8f;
        stirrup.poleParent = Build.Obj("Poles", stirrup.transform).transform;
        stirrup.patient = patients.patientParent;
        stirrup.headFirst = headFirst;
        stirrup.leftFoot = r.patient.limbs[11].transform;
        stirrup.rightFoot = r.patient.limbs[14].transform;
        stirrup.partsInvolved = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            Transform pole = Box(i == 0 ? "LeftPole" : "RightPole", stirrup.poleParent, new Vector3(0, 0, i == 0 ? -0.3f : 0.3f), Vector3.one * 0.03f).transform;
            Transform slider = Build.Obj("Slider", pole).transform, secondary = Build.Obj("Secondary", slider).transform, shoe = Build.Obj("Shoe", pole).transform;
            stirrup.partsInvolved[i] = pole.gameObject;
            if (i == 0) { stirrup.leftPole = pole; stirrup.leftSlider = slider; stirrup.leftSecondary = secondary; stirrup.leftShoe = shoe; }
            else { stirrup.rightPole = pole; stirrup.rightSlider = slider; stirrup.rightSecondary = secondary; stirrup.rightShoe = shoe; }
        }

        // the surgeon, walked along the path's points by held buttons in the game UI, beside the
        // bed-section toggles
        surgeonPosition surgeon = Box("Surgeon", null, Vector3.zero, new Vector3(0.4f, 1.8f, 0.3f)).AddComponent<surgeonPosition>();
        Transform path = Build.Obj("SurgeonPath").transform;
        Vector3[] points = { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(1, 0, 1) };
        surgeon.linePoints = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            surgeon.linePoints[i] = Build.Obj("P" + i, path).transform;
            surgeon.linePoints[i].localPosition = points[i];
        }
        Transform armGui = Build.UI("CArmGui", r.gameGui).transform;
        Build.Button(armGui, "HeadSection", controls.toggleHeadSection, "Head section");
        Build.Button(armGui, "LegSection", controls.toggleLegSection, "Leg section");
        Build.Button(armGui, "FootSection", controls.toggleFootSection, "Foot section");
        for (int s = -1; s <= 1; s += 2)
        {
            float speed = s;
            HeldButton(armGui, s < 0 ? "SurgeonBack" : "SurgeonOn", s < 0 ? "< Surgeon" : "Surgeon >", () => surgeon.startMove(speed), surgeon.stopMove);
        }

        // the standard: the tutorial moves only the locked trolley to it; the gold view moves every
        // part and the settings; next projection
        loadLockedObjects locked = carm.AddComponent<loadLockedObjects>();
        locked.ignore = true;
        locked.cGold = standard;
        locked.partsToMove = new[] { machine.machineParts[0] };
        menus.thingsToMove = new showGold[] { locked };
        machine.gameObject.AddComponent<goldMachineParts>().machine = machine;
        goldCArm gold = carm.AddComponent<goldCArm>();
        gold.cGold = standard;
        gold.cArmXray = cxray;
        GoldNext(r, menus.nextXray);

        // hotkeys and the room's props: heart monitor, clocks, monitor stand
        cArmHotkeys keys = Build.Add<cArmHotkeys>("Hotkeys");
        keys.machine = machine;
        keys.camera = r.cameras;
        keys.skele = r.skeleton;
        keys.patient = patients;
        Transform heart = Build.Canvas("HeartMonitor").transform;
        heartRate rate = heart.gameObject.AddComponent<heartRate>();
        rate.image = Build.UI("Trace", heart).AddComponent<RawImage>();
        rate.rateText = Build.Text(heart, "Rate");
        rate.rateText2 = Build.Text(heart, "Rate2");
        Build.Text(heart, "Clock").gameObject.AddComponent<digitalClock>();
        clock wall = Build.Add<clock>("Clock");
        wall.transform.position = new Vector3(0, 2.2f, 4.9f);
        wall.hourHand = Build.Obj("Hour", wall.transform).transform;
        wall.minuteHand = Build.Obj("Minute", wall.transform).transform;
        wall.secondHand = Build.Obj("Second", wall.transform).transform;
        monitorStandRotation stand = Build.Add<monitorStandRotation>("MonitorStand");
        stand.child = Box("Monitors", stand.transform, new Vector3(0, 1.6f, 0), new Vector3(1, 0.4f, 0.05f)).transform;

        // the extra views, each placed to look at what it is named after: the C, the monitors, the
        // bed from above and from the side, the surgeon's path, the panel
        Views(r, (new Vector3(3, 2, -2), cPart.transform.position), (new Vector3(0, 1.8f, -2.5f), stand.child.position),
            (new Vector3(0, 4, -1), bed.position), (new Vector3(-3, 1.6f, 0), bed.position),
            (new Vector3(-2, 2, -3), surgeon.linePoints[1].position), (new Vector3(-1.3f, 1.3f, 0.1f), panel.position));
    }
}
