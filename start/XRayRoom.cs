// Build index 1, the X-ray room: built in code as its absent scene would hold it.
using Quavoro.Xray;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // a machine part: name, parent part (-1: the room), local position, size, what its controller
    // moves (x y z: move; X Y Z: rotate), position limits (none when min == max), collider layer
    struct XPart
    {
        public string name, axes; public int parent, layer; public Vector3 pos, size, min, max;
        public XPart(string name, int parent, Vector3 pos, Vector3 size, string axes, Vector3 min, Vector3 max, int layer = 0)
        { this.name = name; this.parent = parent; this.pos = pos; this.size = size; this.axes = axes; this.min = min; this.max = max; this.layer = layer; }
    }

    // in the order the hotkeys and standards use; the receivers (layer 15) are parts 6, 7 and 8
    static readonly XPart[] XParts =
    {
        new XPart("TubeCrane", -1, new Vector3(0, 2.4f, 0), new Vector3(0.3f, 0.1f, 0.3f), "xz", new Vector3(-1.2f, 2.4f, -1.5f), new Vector3(1.2f, 2.4f, 2)),
        new XPart("TubeColumn", 0, new Vector3(0, -0.9f, 0), new Vector3(0.15f, 0.4f, 0.15f), "y", new Vector3(0, -1.4f, 0), new Vector3(0, -0.2f, 0)),
        new XPart("TubeHead", 1, new Vector3(0, -0.3f, 0), new Vector3(0.4f, 0.2f, 0.2f), "XY", Vector3.zero, Vector3.zero),
        new XPart("Collimator", 2, new Vector3(0, -0.15f, 0), new Vector3(0.2f, 0.1f, 0.2f), "Y", Vector3.zero, Vector3.zero),
        new XPart("Table", -1, new Vector3(0, 0.7f, 0), new Vector3(2, 0.1f, 0.8f), "y", new Vector3(0, 0.5f, 0), new Vector3(0, 0.9f, 0)),
        new XPart("TableTop", 4, new Vector3(0, 0.1f, 0), new Vector3(2, 0.05f, 0.8f), "z", new Vector3(0, 0.1f, -0.3f), new Vector3(0, 0.1f, 0.3f)),
        new XPart("StandReceiver", -1, new Vector3(0, 1.2f, 2), new Vector3(0.45f, 0.45f, 0.05f), "y", new Vector3(0, 0.4f, 2), new Vector3(0, 1.8f, 2), 15),
        new XPart("TableReceiver", 4, new Vector3(0, 0.02f, 0), new Vector3(0.45f, 0.02f, 0.45f), "x", new Vector3(-0.6f, 0.02f, 0), new Vector3(0.6f, 0.02f, 0), 15),
        new XPart("FreeReceiver", -1, new Vector3(1.5f, 0.5f, 0), new Vector3(0.45f, 0.02f, 0.45f), "xyz", Vector3.zero, Vector3.zero, 15),
    };

    /// <summary>
    /// Order matters here. Parts exist before their controllers, and controllers exist before the
    /// collimator dials, which hang on controllers[3]. The receivers (parts 6 to 8) exist before
    /// the masks and marker squares parented to them.
    /// </summary>
    static void XRayRoom()
    {
        Room r = BuildRoom("xrays", typeof(xrayMenus), typeof(xRayStandard), typeof(xRayAdmin), null, "StandView", "TableView", "ConsoleView", "TopView", "SideView");
        Vector3[] views = { new Vector3(2, 1.5f, 0.5f), new Vector3(0, 2, -2), new Vector3(3, 1.6f, -3.5f), new Vector3(0, 4, 0.5f), new Vector3(-3, 1.5f, 0.5f) };
        // Views go to cameras 1 to 5, so views[0] (2, 1.5, 0.5) becomes the StandView camera's
        // position. cameras[0] is left as BuildRoom made it.
        for (int i = 0; i < views.Length; i++) r.cameras.cameras[i + 1].transform.position = views[i];
        xrayMenus menus = (xrayMenus)r.menus;
        xRayStandard standard = (xRayStandard)r.standard;

        // the console: settings, controls, exposure and its buttons, LEDs and readout
        GameObject console = Box("Console", null, new Vector3(3, 1.2f, -2), new Vector3(0.6f, 0.3f, 0.1f));
        xRaySettings settings = console.AddComponent<xRaySettings>();
        // Each marker array has two entries, one per lead marker (L and R) built further down.
        // Both marker IDs start at -1.
        settings.markerPositions = new Vector2[2];
        settings.markerIDs = new[] { -1, -1 };
        settings.markerRotations = new float[2];
        console.AddComponent<xRayControls>().xRay = settings;
        takeXray tx = console.AddComponent<takeXray>();
        console.AddComponent<AudioSource>();
        console.AddComponent<goldXray>();
        standard.settings = settings;
        // buttons and names are parallel arrays: entry i gives both the component type and the
        // object name, so the two must stay the same length and order.
        System.Type[] buttons = { typeof(kvpUp), typeof(kvpDown), typeof(masUp), typeof(masDown), typeof(xRayPrep), typeof(xRayGo), typeof(setMode), typeof(setMode), typeof(setMode) };
        string[] names = { "KvpUp", "KvpDown", "MasUp", "MasDown", "Prep", "Go", "ModeStand", "ModeTable", "ModeFree" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons step along x from -0.4 (i = 0, KvpUp) to 0.4 (i = 8, ModeFree), all at z
            // -0.6.
            controllerButton b = (controllerButton)Box(names[i], console.transform, new Vector3(-0.4f + 0.1f * i, 0, -0.6f), new Vector3(0.12f, 0.2f, 0.5f)).AddComponent(buttons[i]);
            b.machinePart = console.transform;
            // Only entries 6, 7 and 8 are setMode. They get modes 0, 1 and 2 (stand, table, free),
            // the same numbers the mode LEDs below check.
            if (b is setMode m) m.mode = i - 6;
        }
        for (int i = 0; i < 3; i++)
        {
            // LED i lights for mode i, so ModeLed0 pairs with the ModeStand button.
            modeLed led = Box("ModeLed" + i, console.transform, new Vector3(0.1f * i, 0.4f, -0.6f), Vector3.one * 0.05f).AddComponent<modeLed>();
            led.modeToCheck = i; led.xRay = settings; led.onColour = Color.green;
        }
        for (int i = 0; i < 2; i++)
        {
            xRayLed led = Box(i == 0 ? "PrepLed" : "XRayLed", console.transform, new Vector3(0.3f + 0.1f * i, 0.4f, -0.6f), Vector3.one * 0.05f).AddComponent<xRayLed>();
            // The first LED is the prep light (green); the second is the exposure light, coloured
            // yellow (1, 1, 0).
            led.prepOrXray = i == 0; led.xRay = tx; led.onColour = i == 0 ? Color.green : new Color(1, 1, 0, 1);
        }
        Transform readout = Build.Canvas("ConsoleDisplay").transform;
        controllerText ct = readout.gameObject.AddComponent<controllerText>();
        ct.xRay = settings;
        ct.kvpText = Build.Text(readout, "Kvp");
        ct.masText = Build.Text(readout, "Mas");

        // the machine: parts, controllers (3D model buttons, panel buttons behind a lock) and followers
        machineGeneral machine = Build.Add<machineGeneral>("machineGeneral");
        machine.gameObject.AddComponent<goldMachineParts>().machine = machine;
        standard.machine = machine;
        Camera controllerCam = ControllerCamera();
        Transform controls = Build.UI("Controls", r.gameGui).transform;
        // Both arrays are sized to XParts, so entry i of each belongs to XParts[i].
        machine.machineParts = new machinePart[XParts.Length];
        machine.controllers = new controller[XParts.Length];
        for (int i = 0; i < XParts.Length; i++)
        {
            XPart x = XParts[i];
            // The part is made at unit size, and its extent goes on the collider only. Its scale
            // therefore stays one, and child parts' local positions stay in metres. A parent index
            // must be lower than the part's own, or machineParts[x.parent] is still null.
            GameObject g = Box(x.name, x.parent < 0 ? null : machine.machineParts[x.parent].transform, x.pos, Vector3.one, x.layer);
            g.GetComponent<BoxCollider>().size = x.size;
            machinePart part = machine.machineParts[i] = g.AddComponent<machinePart>();
            part.moveSpeed = 0.25f; part.rotateSpeed = 20;
            // Limits apply only when min and max differ. TubeHead (zero and zero) moves freely.
            // TubeCrane is held between x -1.2 and 1.2 and z -1.5 and 2, with y pinned at 2.4.
            part.limitPos = x.min != x.max; part.posMin = x.min; part.posMax = x.max;
            // Controller i drives part i. The stand's controller, controllers[6], later also gets
            // the folding panel buttons.
            machine.controllers[i] = Controller(x, part, controls, controllerCam);
        }
        // These indexes follow XParts' order (0 crane, 2 head, 3 collimator, 4 table, 5 table
        // top), so reordering XParts breaks them.
        Transform crane = machine.machineParts[0].transform, head = machine.machineParts[2].transform, collimator = machine.machineParts[3].transform;
        Transform table = machine.machineParts[4].transform, tableTop = machine.machineParts[5].transform;
        machineLocks locks = crane.gameObject.AddComponent<machineLocks>();
        locks.xRay = settings;
        locks.standLocks = new[] { new Vector3(0, 2.4f, 0) };
        locks.bedLocks = new[] { new Vector3(0.5f, 2.4f, 0) };
        head.localRotation = Quaternion.Euler(-90, 0, 0);
        // The column cover hangs on the crane and follows the column (part 1) as its handle.
        machineSliders cover = Box("ColumnCover", crane, new Vector3(0, -0.2f, 0), new Vector3(0.2f, 0.3f, 0.2f)).AddComponent<machineSliders>();
        cover.handle = machine.machineParts[1].gameObject; cover.maxY = -0.2f; cover.multiplier = 0.5f;
        bedLimits limits = table.gameObject.AddComponent<bedLimits>();
        limits.bedZ = tableTop; limits.bedZLockPos = -0.1f; limits.newMinY = 0.6f;
        bedYParts legs = Box("TableLegs", null, new Vector3(0, 0.3f, 0), new Vector3(0.4f, 0.6f, 0.4f)).AddComponent<bedYParts>();
        // The legs and middle section each follow the table's height within their own min and max.
        legs.yMain = machine.machineParts[4]; legs.min = 0.25f; legs.max = 0.45f;
        bedYMid mid = Box("TableMid", null, new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0.1f, 0.5f)).AddComponent<bedYMid>();
        mid.bedY = table; mid.min = 0.4f; mid.max = 0.6f;
        Box("TableBellows", null, new Vector3(0, 0.1f, 0), new Vector3(0.3f, 0.2f, 0.3f)).AddComponent<tableAccordion>().bedTop = table;
        ReceiverPanels(machine.machineParts[6], machine.controllers[6]);

        // the collimator: two dials setting the shutters, the X-ray camera and the light field
        controllerDial[] dials = new controllerDial[2];
        for (int i = 0; i < 2; i++)
        {
            // The two dials hang on the collimator's controller model at x -0.15 and 0.15. Each
            // one drives one shutter, built right after it.
            controllerDial d = dials[i] = Box("Dial" + (i + 1), machine.controllers[3].controllerModel.transform, new Vector3(0.3f * i - 0.15f, -0.2f, 0), Vector3.one * 0.1f).AddComponent<controllerDial>();
            d.machinePart = collimator; d.rotationAxis = Vector3.forward; d.rotationMulti = 360; d.outValue = 0.5f;
            shutter s = Build.Add<shutter>(i == 0 ? "ShutterX" : "ShutterZ", collimator);
            s.gameObject.AddComponent<MeshRenderer>();
            // Dial 0 drives the X shutter and dial 1 the Z shutter. Both scale between 0.05 and
            // 0.43.
            s.dial = d; s.xAxis = i == 0; s.minScale = 0.05f; s.maxScale = 0.43f;
        }
        standard.dial1 = dials[0]; standard.dial2 = dials[1];
        Camera xcam = Build.Camera("XRayCamera", collimator);
        xcam.enabled = false;
        xcam.gameObject.AddComponent<hFovCamera>().enabled = false;
        setCameraTransform pose = xcam.gameObject.AddComponent<setCameraTransform>();
        pose.xRay = settings;
        // Each pose array has three entries, the same count as the three modes. All three hold the
        // same collimator pose here.
        pose.parents = new[] { collimator, collimator, collimator };
        pose.positions = new Vector3[3];
        pose.rotations = new[] { new Vector3(90, 0, 0), new Vector3(90, 0, 0), new Vector3(90, 0, 0) };
        pose.fovs = new[] { 30f, 30f, 30f };
        pose.useHfov = new bool[3];
        pose.nearClips = new[] { 0.1f, 0.1f, 0.1f };

        // exposure: masks per mode, render textures, materials and curves
        tx.xRayCamera = xcam;
        // Shader.Find looks shaders up by name at run time, so the named shaders must be included
        // in the build.
        tx.markerMat = new Material(Shader.Find("XRay/Marker"));
        tx.standMask = Box("StandMask", machine.machineParts[6].transform, Vector3.zero, Vector3.one, 14);
        tx.tableMask = Box("TableMask", machine.machineParts[7].transform, Vector3.zero, Vector3.one, 14);
        tx.freeMask = Box("FreeMask", machine.machineParts[8].transform, Vector3.zero, Vector3.one, 14);
        // The masks sit on layer 14 under receivers 6, 7 and 8. They lose their box colliders and
        // start inactive.
        foreach (GameObject m in new[] { tx.standMask, tx.tableMask, tx.freeMask }) { Object.Destroy(m.GetComponent<BoxCollider>()); m.SetActive(false); }

        // the patient, standing at the stand, and the score; the supine preset lays it on its back
        // along the table top, head to the left, and alone shows the free receiver (at its place),
        // which ignores the player again as it shows and hides the table's receiver
        patientControl pc = Patient(r, machine, new Vector3(0, 0, 1.7f), new[] { "Standing", "Supine" });
        // The free receiver (part 8) is shared with the table receiver, which shows and hides it.
        pc.freeReceiver = machine.machineParts[8].gameObject;
        pc.freeReceiver.AddComponent<ignoreCollisionIndividual>();
        machine.machineParts[7].gameObject.AddComponent<tableReceiver>().freeReceiver = pc.freeReceiver;
        // Index 1 is the second position component, "Supine", matching the order of the names
        // passed to Patient.
        patientPosition supine = pc.initialPositionsList.GetComponents<patientPosition>()[1];
        supine.parent = tableTop;
        supine.position = new Vector3(0.9f, 0.1f, 0);
        supine.rotation = new Vector3(-90, 0, 0);
        supine.zRot = 90;
        supine.freeReceiver = true;
        // When supine, the free receiver returns to its starting spot (1.5, 0.5, 0) from XParts.
        supine.freeReceiverPosition = XParts[8].pos;
        r.patient.gameObject.AddComponent<goldPatient>();
        Exposure(tx, r, 256);
        Build.Add<XRayScore>("XRayScore");

        // lead markers: 3D markers on the receivers, the 2D receiver panel with place/rotate buttons
        Transform mp = Build.Panel(r.gameGui, "MarkerPanel").transform;
        receiverControl rc = mp.gameObject.AddComponent<receiverControl>();
        rc.xRay = settings; rc.machine = machine;
        rc.receiverPanel2D = Build.Panel(mp, "Receiver");
        rc.receiverPanel2D.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        markers3D m3 = Build.Add<markers3D>("Markers3D");
        m3.xRay = settings;
        m3.standSquare = Build.Obj("MarkerSquare", machine.machineParts[6].transform);
        m3.tableSquare = Build.Obj("MarkerSquare", machine.machineParts[7].transform);
        m3.freeSquare = Build.Obj("MarkerSquare", machine.machineParts[8].transform);
        // markers3D's ±5 spans each 0.45 m receiver; the stand's square faces the tube, the 2D
        // receiver's right and top on the stand's right and top as the tube sees them
        foreach (GameObject square in new[] { m3.standSquare, m3.tableSquare, m3.freeSquare }) square.transform.localScale = Vector3.one * 0.045f;
        // The stand's square turns to face the tube. The other squares keep the receivers' own
        // rotation.
        m3.standSquare.transform.localRotation = Quaternion.Euler(0, 90, -90);
        m3.freeReceiver = machine.machineParts[8].gameObject;
        rc.markers = new GameObject[2];
        // markers3D and takeXray share one array, so the marker boxes filled in below are seen by
        // both.
        m3.markers = tx.markers = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            string n = i == 0 ? "L" : "R";
            m3.markers[i] = Box("Marker" + n, m3.transform, Vector3.zero, Vector3.one * 0.02f);
            marker mk = Build.UI("Marker" + n, rc.receiverPanel2D.transform).AddComponent<marker>();
            mk.gameObject.AddComponent<Image>();
            mk.index = i; mk.xRay = settings; mk.receiver = rc;
            rc.markers[i] = mk.gameObject;
            OnPointer(mk.gameObject, EventTriggerType.PointerDown, mk.markerClickDown);
            OnPointer(mk.gameObject, EventTriggerType.PointerUp, mk.markerClickUp);
            // A copy is taken because a lambda would capture the shared loop variable i and see 2
            // after the loop. Each copy keeps 0 or 1.
            int index = i;
            Build.Button(mp, "Place" + n, () => rc.placeMarker(index), "Place " + n);
            // Each marker gets two held buttons, "Rotate L >" and "< Rotate L". Both stop on the
            // same rotateStop.
            foreach (bool add in new[] { true, false })
                HeldButton(mp, (add ? "RotateAdd" : "RotateSub") + n, add ? "Rotate " + n + " >" : "< Rotate " + n, () => { if (add) rc.rotateAdd(index); else rc.rotateSub(index); }, rc.rotateStop);
        }

        // the image: UI display with rotate/flip/reset and the logo showing it flipped, the raw view,
        // the room monitor
        GameObject output = Build.Panel(r.gameGui, "XRayOutput");
        xRayGUIdisplay shown = Build.UI("Image", output.transform).AddComponent<xRayGUIdisplay>();
        shown.gameObject.AddComponent<RawImage>();
        shown.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 500);
        shown.xRay = tx;
        // The logo is a child of the shown image and is told which display to mirror.
        Build.UI("Logo", shown.transform).AddComponent<Image>().gameObject.AddComponent<flippedLogo>().xrayDisplay = shown;
        Build.Button(output.transform, "RotateLeft", () => shown.rotate(-1), "Rotate left");
        Build.Button(output.transform, "RotateRight", () => shown.rotate(1), "Rotate right");
        Build.Button(output.transform, "Flip", shown.flipH, "Flip");
        Build.Button(output.transform, "Reset", shown.resetImage, "Reset");
        Build.UI("Raw", output.transform).AddComponent<RawImage>().gameObject.AddComponent<xRay2D>().xRay = tx;
        // The button is made with no action, then Toggle is wired as its click. The button is
        // expected to have a child named "Text" whose label hideXrayPanel updates.
        hideXrayPanel hide = Build.Button(r.gameGui, "ShowOutput", null, "").gameObject.AddComponent<hideXrayPanel>();
        hide.thingToHide = output;
        hide.buttonText = hide.transform.Find("Text").GetComponent<Text>();
        hide.GetComponent<Button>().onClick.AddListener(hide.Toggle);
        Box("Monitor", null, new Vector3(3, 1.8f, -2.2f), new Vector3(0.6f, 0.4f, 0.05f)).AddComponent<xRayScreenDisplay>().xRay = tx;

        // the game UI: show the standard, next projection; hotkeys, room view, tube measure
        GoldNext(r, menus.nextXray);
        // The jump position (0, 1.6, -4) is handed to the hotkeys as their room view.
        jumpToRoom room = Build.Add<jumpToRoom>("jumpToRoom");
        room.pos = new Vector3(0, 1.6f, -4);
        tubeMeasure tube = Build.Add<tubeMeasure>("TubeMeasure");
        tube.emissionPoint = xcam.transform;
        tube.mat = new Material(Shader.Find("Unlit/Color"));
        tube.text = Build.Text(r.canvas, "MeasureLabel");
        tube.canvas = r.canvas.GetComponent<Canvas>();
        xRayHotkeys keys = Build.Add<xRayHotkeys>("Hotkeys");
        // The hotkeys get the machine, the room cameras, the jump point, the skeleton, the tube
        // measure and the patient control.
        keys.machine = machine; keys.camera = r.cameras; keys.room = room; keys.skele = r.skeleton; keys.tube = tube; keys.patient = r.patientControl;
        RoomParts(r, true, head.gameObject);
    }

    // a part's controller: 3D model buttons per moved axis, a lock releasing the panel's held buttons, LEDs
    static controller Controller(XPart x, machinePart part, Transform controls, Camera cam)
    {
        // Every controller's model is built at the same spot before the controller camera.
        controller c = ModelController("Controller" + x.name, null, cam);
        c.controllerPanel = Build.Panel(controls, x.name);
        // There are two held buttons per axis letter. TubeHead's "XY" gives four: XPlus, XMinus,
        // YPlus and YMinus. i / 2 picks the letter and i % 2 the sign.
        Button[] held = new Button[x.axes.Length * 2];
        for (int i = 0; i < held.Length; i++)
        {
            char a = x.axes[i / 2];
            float sign = i % 2 == 0 ? 1 : -1;
            // Lower-casing turns x, y and z into 0, 1 and 2, and a capital letter marks a
            // rotation. 'Y' gives axis 1, rotating.
            int axis = char.ToLower(a) - 'x';
            bool rot = char.IsUpper(a);
            Vector3 v = (axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward) * sign;
            // A char plus a string concatenates, so 'z' and a negative sign give "zMinus".
            string n = a + (sign > 0 ? "Plus" : "Minus");
            // Model buttons step along x by 0.12 in the same order as the panel's held buttons.
            controllerButton b = Box(n, c.controllerModel.transform, new Vector3(0.12f * i, 0, 0), Vector3.one * 0.1f).AddComponent<controllerButton>();
            b.machinePart = part.transform;
            if (rot) b.rotateSpeed = v; else b.moveSpeed = v;
            // Pressing starts one motion, and releasing stops all six, so a release never leaves
            // any axis moving.
            held[i] = HeldButton(c.controllerPanel.transform, n, n, () =>
            {
                if (axis == 0) { if (rot) part.startRotateX(sign); else part.startMoveX(sign); }
                else if (axis == 1) { if (rot) part.startRotateY(sign); else part.startMoveY(sign); }
                else if (rot) part.startRotateZ(sign); else part.startMoveZ(sign);
            }, () => { part.stopMoveX(); part.stopMoveY(); part.stopMoveZ(); part.stopRotateX(); part.stopRotateY(); part.stopRotateZ(); });
        }
        // the lock: a lever on the tube head, a pedal on the table, else a button
        System.Type lockType = x.name == "TubeHead" ? typeof(lockLever) : x.name == "Table" ? typeof(tableLockPedal) : typeof(lockButton);
        // The cast requires lockLever and tableLockPedal to derive from lockButton. TubeHead gets
        // a lever, Table gets a pedal, and every other part gets a plain button.
        lockButton lk = (lockButton)Box("Lock", c.controllerModel.transform, new Vector3(0, 0.15f, 0), Vector3.one * 0.1f).AddComponent(lockType);
        lk.activeColour = Color.green;
        if (lk is lockLever lever) lever.activeRotation = new Vector3(0, 0, 45);
        if (lk is tableLockPedal pedal) pedal.activeRotation = 15;
        lk.buttonsToEnable = lk.buttonsToDisable = held;
        for (int i = 0; i < 3; i++)
        {
            // Names run LedX, LedY and LedZ, and LED i watches axis i of the part.
            lockLed led = Box("Led" + "XYZ"[i], c.controllerModel.transform, new Vector3(0.12f * i, 0.3f, 0), Vector3.one * 0.04f).AddComponent<lockLed>();
            led.part = part; led.axis = i;
        }
        // the column's wheel, the table top's switch and the table's height pedals move their part too
        if (x.name == "TubeColumn") Widget<controllerWheel>("Wheel", c, part, Vector3.up).rotationAxis = Vector3.forward;
        if (x.name == "TableTop") Widget<controllerTwoWaySwitch>("Switch", c, part, Vector3.forward).rotationAxis = Vector3.right;
        // The pedals share the table's controller. Up moves along +y tilted 10, and down along -y
        // tilted -10. They land at x 0.72 and 0.84.
        if (x.name == "Table") { Widget<tableHeightPedal>("PedalUp", c, part, Vector3.up).activeRotation = 10; Widget<tableHeightPedal>("PedalDown", c, part, Vector3.down).activeRotation = -10; }
        return c;
    }

    // the camera (tag "controllerCamera") that alone sees the controllers' models, out of the room
    static Camera ControllerCamera()
    {
        Camera cam = Build.Camera("ControllerCamera");
        cam.tag = "controllerCamera";
        // The camera sits 50 below the room, away from anything the room cameras show.
        cam.transform.position = new Vector3(0, -50, -1);
        return cam;
    }

    // a controller whose model (its buttons' parent) stands before the controller camera, where no
    // part stands in front of its buttons
    static controller ModelController(string name, Transform parent, Camera cam)
    {
        controller c = Build.Add<controller>(name, parent);
        c.controllerCamera = cam;
        c.controllerModel = Build.Obj("Model", c.transform);
        // The model sits at (0, -50, 0), one unit along z from the controller camera at (0, -50,
        // -1).
        c.controllerModel.transform.position = new Vector3(0, -50, 0);
        return c;
    }

    static T Widget<T>(string name, controller c, machinePart part, Vector3 move) where T : controllerButton
    {
        // Its position uses the model's current child count, so each widget takes the next free
        // slot after whatever the model already holds.
        T w = Box(name, c.controllerModel.transform, new Vector3(0.12f * c.controllerModel.transform.childCount, -0.3f, 0), Vector3.one * 0.1f).AddComponent<T>();
        w.machinePart = part.transform;
        w.moveSpeed = move;
        return w;
    }

    // the stand's paired folding detector panels, each with its slider and main plate, folded (a click)
    // and slid out, in, up and down (held) by the stand's controller; a panel keeps scale one (its
    // size is on its Plate), so that its slider and main plate move in metres
    static void ReceiverPanels(machinePart stand, controller c)
    {
        receiver[] pair = new receiver[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject g = Build.Obj(i == 0 ? "PanelL" : "PanelR", stand.transform);
            // The left panel sits at x 0.3 on the stand and the right at -0.3.
            g.transform.localPosition = new Vector3(0.3f - 0.6f * i, 0, 0);
            Box("Plate", g.transform, Vector3.zero, new Vector3(0.2f, 1, 1));
            receiver p = pair[i] = g.AddComponent<receiver>();
            // Only the second panel (i = 1) is the right-hand side.
            p.sideR = i == 1; p.foldedRot = -90; p.foldedRotSecondary = -80; p.rotateSpeed = 180; p.moveSpeed = 1;
            // Slider and main plate each get a machinePart, so each can be moved on its own.
            p.slider = Build.Obj("Slider", g.transform).AddComponent<machinePart>().transform;
            p.receiverMain = Build.Obj("Main", g.transform).AddComponent<machinePart>().transform;
            controllerButton fold = Box("Fold" + (i == 0 ? "L" : "R"), c.controllerModel.transform, new Vector3(0.12f * i, -0.15f, 0), Vector3.one * 0.1f).AddComponent<controllerButton>();
            fold.machinePart = g.transform;
            fold.customMPartFunctionUp = "receiverToggle";
            string[] slides = { "slideOut", "slideIn", "slideUp", "slideDown" };
            for (int k = 0; k < slides.Length; k++)
            {
                // Substring(5) drops "slide", so "slideOut" yields "SlideOutL" for the left panel.
                string n = "Slide" + slides[k].Substring(5) + (i == 0 ? "L" : "R");
                // Slide buttons sit at x 0.12 times (4i + k). The left panel's four take 0 to 0.36
                // and the right's take 0.48 to 0.84, one row below the fold buttons.
                controllerButton slide = Box(n, c.controllerModel.transform, new Vector3(0.12f * (4 * i + k), -0.45f, 0), Vector3.one * 0.1f).AddComponent<controllerButton>();
                slide.machinePart = g.transform;
                slide.customMPartFunctionDrag = slides[k];
            }
        }
        // Each panel is linked to the other only after both exist.
        pair[0].otherReceiver = pair[1]; pair[1].otherReceiver = pair[0];
    }
}
