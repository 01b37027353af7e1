// Build index 2, the CT room: built in code as its absent scene would hold it.
using System.Collections.Generic;
using Quavoro.CT;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void CTRoom()
    {
        // BuildRoom gets the room's name, its component types and four camera names. The camera
        // names are listed in the same order as the four view pairs passed to Views below. Later
        // casts of r.standard to ctStandard and r.standards to CTstandardsManager depend on the
        // types given here.
        Room r = BuildRoom("ct", typeof(menuManager), typeof(ctStandard), null, typeof(CTstandardsManager), "GantryCamera", "ConsoleCamera", "TableCamera", "InjectorCamera");
        r.menus.gameObject.AddComponent<ctMenus>();
        // the protocol browser shows with the tutorial and admin menus
        foreach (string b in new[] { "Tutorial", "Admin" })
            r.mainMenu.Find(b).GetComponent<Button>().onClick.AddListener(() => r.gold.gameObject.SetActive(true));
        Transform prefabs = Build.Obj("CT Prefabs", null, false).transform;
        // The settings, its manager and, later, the audio source, ctDataManager, loadImageFolder
        // and dcmToJpg all sit on this one "CT" object.
        ctSettings settings = Build.Add<ctSettings>("CT");
        ctSettingsManager manager = settings.gameObject.AddComponent<ctSettingsManager>();
        // This is the same browser object that the Tutorial and Admin buttons above switch on.
        manager.ctGoldSelector = r.gold;
        Transform ui = r.gameGui;

        // the machine: table height (bedLimits) carrying the sliding table top, gantry with laser, injector, head rest,
        // each sized to leave the patient on the table top in sight
        Transform room = Build.Obj("Room").transform;
        machinePart tableY = CTPart("Table", room, new Vector3(1.5f, 0.9f, 0), new Vector3(0.5f, 0.8f, 1.2f), 0.1f);
        // The collider is 0.8 tall and centred at -0.45, so it spans local y from -0.85 to -0.05
        // and stays wholly below the origin where the top sits.
        tableY.GetComponent<BoxCollider>().center = new Vector3(0, -0.45f, 0); // the pedestal below the top
        // Euler(0, 90, 0) turns local +z into room +x. The top's slide along the pedestal's z
        // therefore runs along the room's x axis, between the table at x 1.5 and the gantry at x
        // 0.
        tableY.transform.localRotation = Quaternion.Euler(0, 90, 0);
        // Height range is 0.5 to 1.0 on local y; the pedestal starts at 0.9, inside it.
        tableY.posMin = new Vector3(0, 0.5f, 0); tableY.posMax = new Vector3(0, 1.0f, 0);
        // The table top is a child of the pedestal, so it rises and falls with it. It is 2.4 long
        // and moves at 0.4, faster than the other parts at 0.1.
        machinePart tableZ = CTPart("TableTop", tableY.transform, Vector3.zero, new Vector3(0.5f, 0.05f, 2.4f), 0.4f);
        // With the pedestal at x 1.5 and turned 90°, the top's -1.6 limit puts its centre at x
        // -0.1, just past the gantry at x 0. The 0.2 limit takes it slightly further out than its
        // start at 0.
        tableZ.posMin = new Vector3(0, 0, -1.6f); tableZ.posMax = new Vector3(0, 0, 0.2f);
        bedLimits limits = tableY.gameObject.AddComponent<bedLimits>();
        // bedLimits receives the table top and two values: bedZLockPos -0.1 lies inside the top's
        // -1.6 to 0.2 travel, and newMinY 0.8 lies inside the pedestal's 0.5 to 1.0 height range.
        limits.bedZ = tableZ.transform; limits.bedZLockPos = -0.1f; limits.newMinY = 0.8f;
        // The gantry is 0.3 deep along x and 1.2 across in y and z, standing where the top's x
        // travel crosses it. CTPart pins its position.
        machinePart gantry = CTPart("Gantry", room, new Vector3(0, 1, 0), new Vector3(0.3f, 1.2f, 1.2f), 0.1f);
        gantry.limitRot = true; gantry.rotMin = new Vector3(0, 0, -30); gantry.rotMax = new Vector3(0, 0, 30);
        Transform laser = Build.Obj("LaserPos", gantry.transform).transform;
        machinePart injector = CTPart("Injector", room, new Vector3(0.8f, 1.2f, 1.2f), new Vector3(0.3f, 0.5f, 0.3f), 0.1f);
        // The head rest is parented to the table top at its -z end and raised by the top's 0.05
        // thickness, so it rides along with the top.
        machinePart headRest = CTPart("HeadRest", tableZ.transform, new Vector3(0, 0.05f, -0.9f), new Vector3(0.3f, 0.02f, 0.3f), 0.1f);
        doseManager dose = injector.gameObject.AddComponent<doseManager>();
        // the views: through the gantry from behind it, from the console over the table, down on the table top, before the injector
        Views(r, (new Vector3(-1.5f, 1.2f, 0), gantry.transform.position), (new Vector3(3, 1.6f, -3.5f), tableZ.transform.position),
            (new Vector3(1.5f, 3, -0.6f), tableZ.transform.position), (new Vector3(0.8f, 1.6f, 0), injector.transform.position));

        // controllers: table, gantry, injector; their buttons move parts or drive the injector
        Camera controllerCam = ControllerCamera();
        controller tableCtl = ModelController("TableController", room, controllerCam);
        Widget<controllerButton>("Up", tableCtl, tableY, Vector3.up);
        Widget<controllerButton>("Down", tableCtl, tableY, Vector3.down);
        Widget<controllerButton>("In", tableCtl, tableZ, new Vector3(0, 0, -1));
        Widget<controllerButton>("Out", tableCtl, tableZ, Vector3.forward);
        // The bed-away button gets a zero direction and is given both table parts directly.
        ctBedAway away = Widget<ctBedAway>("BedAway", tableCtl, tableY, Vector3.zero);
        away.bedY = tableY; away.bedZ = tableZ;
        controller gantryCtl = ModelController("GantryController", room, controllerCam);
        Widget<controllerButton>("TiltUp", gantryCtl, gantry, Vector3.zero).rotateSpeed = Vector3.forward;
        Widget<controllerButton>("TiltDown", gantryCtl, gantry, Vector3.zero).rotateSpeed = new Vector3(0, 0, -1);
        controller doseCtl = ModelController("InjectorController", room, controllerCam);
        // The first pass (s = 1) makes DoseUp and RateUp with speed 1; the second (s = -1) makes
        // DoseDown and RateDown with speed -1.
        foreach (float s in new[] { 1f, -1f })
        {
            Widget<doseUp>(s > 0 ? "DoseUp" : "DoseDown", doseCtl, injector, Vector3.zero).speed = s;
            Widget<doseRateUp>(s > 0 ? "RateUp" : "RateDown", doseCtl, injector, Vector3.zero).speed = s;
        }
        Widget<doseStartButton>("Start", doseCtl, injector, Vector3.zero);
        Widget<doseStopButton>("Stop", doseCtl, injector, Vector3.zero);
        machineGeneral machine = Build.Add<machineGeneral>("Machine");
        // The two arrays pair up slot by slot: table↔tableCtl, gantry↔gantryCtl, injector↔doseCtl.
        // The table top and head rest slots hold null.
        machine.machineParts = new[] { tableY, gantry, tableZ, injector, headRest };
        machine.controllers = new[] { tableCtl, gantryCtl, null, doseCtl, null };

        // the patient lies on the table top, head or feet towards the gantry
        patientControl pc = Patient(r, machine, tableZ.transform.position, new[] { "Supine head first", "Supine feet first" });
        pc.headRest = headRest.gameObject;
        // Positions are parented to the table top, so the patient follows the top's slide.
        foreach (patientPosition pos in pc.initialPositionsList.GetComponents<patientPosition>())
        {
            // Only ID 1 is feet first: no head rest, x -1.2 and turned +90° about x. Every other
            // ID gets the head rest, x 0.5 and -90°.
            pos.feetFirst = pos.ID == 1;
            pos.headRest = !pos.feetFirst;
            pos.parent = tableZ.transform;
            pos.position = new Vector3(pos.feetFirst ? -1.2f : 0.5f, 0.05f, 0);
            pos.rotation = new Vector3(pos.feetFirst ? 90 : -90, 0, 0);
        }
        // posed with the positions form (its Load brings the patient in), the limb and move panels
        PatientParts(r);
        // the standard's view moves the patient and the machine to it too
        r.patient.gameObject.AddComponent<goldPatient>();
        machine.gameObject.AddComponent<goldMachineParts>().machine = machine;
        // The hotkeys get the machine, the room cameras, the skeleton, the patient control and a
        // jumpToRoom target at (0, 1.6, -4).
        CTHotkeys keys = Build.Add<CTHotkeys>("CTHotkeys");
        keys.machine = machine; keys.camera = r.cameras; keys.skele = r.skeleton; keys.patient = pc;
        keys.room = Build.Add<jumpToRoom>("jumpToRoom");
        keys.room.pos = new Vector3(0, 1.6f, -4);

        // The canister is a renderer object under the injector, so it moves with it; its
        // doseCanister reads the same dose manager.
        doseCanister canister = Build.Add<MeshRenderer>("Canister", injector.transform).gameObject.AddComponent<doseCanister>();
        canister.doseM = dose; canister.emptyPos = new Vector3(0, -0.1f, 0);
        // The two keys make a straight line from (0, 0) to (1, 1), so on 0..1 the curve returns
        // its input unchanged.
        canister.matCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Transform doseUi = Build.Panel(ui, "Injector").transform;
        dose.doseText = Build.Text(doseUi, "Dose"); dose.doseRateText = Build.Text(doseUi, "Rate");
        dose.durationText = Build.Text(doseUi, "Duration"); dose.doseCounterText = Build.Text(doseUi, "Remaining");
        dose.doseCorrectTimeText = Build.Text(doseUi, "CorrectTime");
        dose.doseColour = Build.Panel(doseUi, "Bar").GetComponent<RectTransform>();
        // The bar is 20 wide and 200 tall.
        dose.doseColour.sizeDelta = new Vector2(20, 200);
        // The button's child named "Text" is looked up by name and stored on the dose manager.
        // Without such a child, Find returns null and the GetComponent call throws.
        dose.loadContrastButtonText = Build.Button(doseUi, "LoadContrast", dose.toggleContrast, "").transform.Find("Text").GetComponent<Text>();
        // d = 1 makes TimeUp "+", d = -1 makes TimeDown "-". Each lambda captures its own d, since
        // a foreach variable is fresh on each pass.
        foreach (int d in new[] { 1, -1 })
        {
            // the standard's injection time (admin): a click steps it, a press held runs it
            Button time = Build.Button(doseUi, d > 0 ? "TimeUp" : "TimeDown", () => dose.correctTimeAdd(d), d > 0 ? "+" : "-");
            // A click calls correctTimeAdd(d), while pointer down calls correctTimeHold(d), so one
            // press reaches both handlers.
            OnPointer(time.gameObject, EventTriggerType.PointerDown, () => dose.correctTimeHold(d));
        }

        // the room lights and the laser switch that turns them off; the head rest see-through from the gantry camera
        CtLasers(room, LightSwitches(room, false).lights);
        ctHeadRest rest = headRest.gameObject.AddComponent<ctHeadRest>();
        rest.opaqueMat = new Material(Shader.Find("Standard")) { name = "HeadRestOpaque" };
        rest.transMat = new Material(Shader.Find("Transparent")) { name = "HeadRestTransparent" };
        // Only the camera at index 1 of the room's camera list is given to the head rest.
        rest.transparentCameras = new[] { r.cameras.cameras[1] };

        // settings and plan
        manager.topoDistances = new[] { 250f, 500f, 1000f };
        manager.sliceThicknesses = new[] { 0.5f, 1f, 2f, 5f };
        manager.sliceIntervals = new[] { 0.5f, 1f, 2f, 5f };
        manager.kvps = new[] { 80, 100, 120, 140 };
        manager.mas = new[] { 50, 100, 200, 300 };
        manager.blankSlice = new Texture2D(16, 16) { name = "blank" };
        manager.tableY = tableY; manager.tableZ = tableZ; manager.laserPos = laser;
        // The first limb of the room's patient stands for the patient centre.
        manager.patientCentre = r.patient.limbs[0].transform;
        manager.radiationGlow = new Material(Shader.Find("Standard")) { name = "RadiationGlow" };
        manager.exposureSound = settings.gameObject.AddComponent<AudioSource>();
        manager.exposureSound.clip = new AudioClip();

        ctDataSet[] sets = CTDataSets(manager);
        Transform topo = Build.Panel(ui, "Topogram").transform;
        ctUiManager uim = topo.gameObject.AddComponent<ctUiManager>();
        uim.toggleGroups = new uiManager.toggleGroup[4];
        uim.toggleGroups[0] = CTGroup(topo, "AP", "Lat");
        // CTGroup turns the first toggle on and puts both in one ToggleGroup, so a switch fires
        // onValueChanged on each. Listening to the second alone gives true for Lat and false for
        // AP.
        uim.toggleGroups[0].toggles[1].onValueChanged.AddListener(manager.topoAngleToggle);
        uim.toggleGroups[1] = CTGroup(topo, "TableIn", "TableOut");
        uim.toggleGroups[1].toggles[1].onValueChanged.AddListener(manager.topoTableDirToggle);
        uim.toggleGroups[2] = CTGroup(topo, "250mm", "500mm", "1000mm");
        // Toggle i gets index i, matching entry i of topoDistances; e.g. the "500mm" toggle gets
        // index 1, whose entry is 500.
        for (int i = 0; i < 3; i++)
        {
            topoDistance td = uim.toggleGroups[2].toggles[i].gameObject.AddComponent<topoDistance>();
            td.index = i;
            uim.toggleGroups[2].toggles[i].onValueChanged.AddListener(td.topoDistanceToggle);
        }
        Build.Button(topo, "TakeTopogram", manager.takeTopogram, "Topogram");
        manager.stopButton = Build.Button(topo, "Stop", manager.stopTopogram, "Stop");
        RectTransform topoBack = Build.UI("Background", topo).GetComponent<RectTransform>();
        topoBack.sizeDelta = new Vector2(256, 512);
        // The background is placed by its position, set to (1400, 900), and is 256 × 512.
        topoBack.position = new Vector3(1400, 900, 0);
        RawImage topoImage = Build.UI("Image", topoBack).AddComponent<RawImage>();
        topoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(256, 512);
        manager.topogramImage = topoImage.gameObject;
        showTopoImage sti = topoImage.gameObject.AddComponent<showTopoImage>();
        sti.manager = manager; sti.background = topoBack;
        // Pointer down and up on the topogram image start and end the manager's click-drag.
        OnPointer(topoImage.gameObject, EventTriggerType.PointerDown, manager.clickDragStart);
        OnPointer(topoImage.gameObject, EventTriggerType.PointerUp, manager.clickDragEnd);
        // With standard false, the template gets four draggable corners.
        manager.scanBox = CTScanBox(prefabs, "ScanBox", false);

        // the selected scan's settings
        Transform scan = Build.Panel(ui, "Scan").transform;
        Build.Text(scan, "SelectedScan").gameObject.AddComponent<selectedScanText>();
        // Each stepper row returns its Value text, which the manager keeps for the matching
        // setting.
        manager.sliceThicknessText = CTStepper(scan, "Thickness", manager.sliceThicknessChange);
        manager.sliceIntervalText = CTStepper(scan, "Interval", manager.sliceIntervalChange);
        manager.kvpText = CTStepper(scan, "KVp", manager.kvpChange);
        manager.maText = CTStepper(scan, "mA", manager.maChange);
        // Slot 0 is DoseMod and slot 1 is Reverse; the listeners below rely on that order.
        uim.toggles = new[] { Build.Toggle(scan, "DoseMod"), Build.Toggle(scan, "Reverse") };
        uim.toggles[0].onValueChanged.AddListener(manager.doseToggle);
        uim.toggles[1].onValueChanged.AddListener(manager.reverseToggle);
        uim.toggleGroups[3] = CTGroup(scan, "ScanIn", "ScanOut");
        // As with the topogram groups, only the second toggle (ScanOut) carries the listener.
        uim.toggleGroups[3].toggles[1].onValueChanged.AddListener(manager.tableDirToggle);
        Dropdown instructions = Build.UI("Instructions", scan).AddComponent<Dropdown>();
        // Options are added in order, so dropDownChange receives 0 for None up to 3 for Hold
        // breath.
        foreach (string o in new[] { "None", "Breathe in", "Breathe out", "Hold breath" })
            instructions.options.Add(new Dropdown.OptionData { text = o });
        instructions.onValueChanged.AddListener(manager.dropDownChange);
        InputField comments = Build.Input(scan, "Comments");
        comments.onValueChanged.AddListener(manager.commentsChange);
        uim.dropDowns = new[] { instructions };
        uim.inputs = new[] { comments };
        // These selectables, plus the Delete button built inline here, get topogramButton like the
        // stepper buttons.
        foreach (Selectable s in new Selectable[] { uim.toggles[0], uim.toggles[1], instructions, comments, Build.Button(scan, "Delete", manager.deleteTopogram, "Delete") })
            s.gameObject.AddComponent<topogramButton>();
        Build.Button(scan, "TakeScan", manager.takeScan, "Scan");
        manager.scanningPanel = Build.Panel(ui, "Scanning", false);
        Build.Text(manager.scanningPanel.transform, "Text", "Scanning...");
        // The scanning panel's Stop calls the same stopTopogram as the topogram panel's Stop.
        Build.Button(manager.scanningPanel.transform, "Stop", manager.stopTopogram, "Stop");

        // the slice viewer
        GameObject monitor = Build.Panel(ui, "Viewer");
        Transform view = monitor.transform;
        showSlices slices = Build.UI("Slice", view).AddComponent<RawImage>().gameObject.AddComponent<showSlices>();
        slices.GetComponent<RectTransform>().sizeDelta = new Vector2(512, 512);
        slices.blankTex = new Texture2D(16, 16) { name = "blankSlice" };
        slices.material = new Material(Shader.Find("CT/Slice"));
        slices.sliceRenderer = Build.Obj("SliceRenderer", view);
        // A 512 × 512 target with a depth of 0, so it has no depth buffer.
        slices.rtt = new RenderTexture(512, 512, 0);
        slices.scanTable = Build.UI("ScanTable", view).GetComponent<RectTransform>();
        slices.sliceCam = Build.Camera("SliceCamera", view);
        // A disabled camera is not rendered by the engine on its own each frame; its output goes
        // to rtt.
        slices.sliceCam.enabled = false;
        slices.sliceCam.targetTexture = slices.rtt;
        Build.UI("Fov", view).AddComponent<RawImage>().gameObject.AddComponent<uiFov>().GetComponent<RectTransform>().sizeDelta = new Vector2(512, 512);
        manager.sliceSlider = Build.UI("SliceSlider", view).AddComponent<Slider>();
        // wholeNumbers limits the slider to integers, so displayedSliceChange only sees whole
        // slice numbers.
        manager.sliceSlider.wholeNumbers = true;
        manager.sliceSlider.onValueChanged.AddListener(manager.displayedSliceChange);
        Build.Button(view, "PrevScan", () => manager.nextDisplayedScan(-1), "<<");
        Build.Button(view, "NextScan", () => manager.nextDisplayedScan(1), ">>");
        Build.Button(view, "PrevSlice", () => manager.nextDisplayedSlice(-1), "<");
        Build.Button(view, "NextSlice", () => manager.nextDisplayedSlice(1), ">");
        sliceNumberText numbers = view.gameObject.AddComponent<sliceNumberText>();
        numbers.sliceText = Build.Text(view, "SliceNumber");
        numbers.scanText = Build.Text(view, "ScanNumber");
        Build.Text(view, "ScanComments").gameObject.AddComponent<ctCommentsText>();

        ctDataManager data = CTDataPanel(r, manager, sets);
        // This runs last because it needs the viewer panel, the instructions dropdown and the data
        // manager built above.
        CTStandardPanel(r, prefabs, monitor, instructions, data);
    }

    // a placeholder machine part: renderer, box collider of its size, machinePart within its limits
    static machinePart CTPart(string name, Transform parent, Vector3 pos, Vector3 size, float speed)
    {
        // The box is made at scale one; only the collider gets the requested size.
        GameObject g = Box(name, parent, pos, Vector3.one);
        g.GetComponent<BoxCollider>().size = size;
        machinePart p = g.AddComponent<machinePart>();
        p.limitPos = true;
        p.moveSpeed = speed;
        p.posMin = p.posMax = pos;
        return p;
    }

    static uiManager.toggleGroup CTGroup(Transform parent, params string[] names)
    {
        // The group object is named after the first toggle, e.g. "APGroup". An empty names list
        // throws here on names[0].
        ToggleGroup group = Build.UI(names[0] + "Group", parent).AddComponent<ToggleGroup>();
        uiManager.toggleGroup g = new uiManager.toggleGroup { toggles = new Toggle[names.Length] };
        // Only toggle 0 starts on.
        for (int i = 0; i < names.Length; i++) g.toggles[i] = Build.Toggle(group.transform, names[i], i == 0, group);
        return g;
    }

    // a value text with its down and up buttons, enabled while a scan is selected
    static Text CTStepper(Transform parent, string name, UnityAction<int> change)
    {
        Transform row = Build.UI(name, parent).transform;
        // Down sends -1 and Up sends +1 to the change handler.
        Build.Button(row, "Down", () => change(-1), "-").gameObject.AddComponent<topogramButton>();
        Build.Button(row, "Up", () => change(1), "+").gameObject.AddComponent<topogramButton>();
        return Build.Text(row, "Value");
    }

    // a scan box on a topogram: numbered, selectable, with four draggable corners (the plan's only)
    static GameObject CTScanBox(Transform prefabs, string name, bool standard)
    {
        GameObject g = Build.Panel(prefabs, name);
        topogramBox box = g.AddComponent<topogramBox>();
        // The same values as Color.yellow, also used for the corners' on colour.
        box.selectedColour = new Color(1, 0.92f, 0.016f, 1);
        box.numberText = Build.Text(g.transform, "Number");
        topogramBoxSelectors sel = g.AddComponent<topogramBoxSelectors>();
        sel.standard = standard;
        g.AddComponent<Button>().onClick.AddListener(sel.clicked);
        // A standard box (the reference) gets no corners; a plan box gets four, numbered 0 to 3.
        box.corners = new GameObject[standard ? 0 : 4];
        for (int i = 0; i < box.corners.Length; i++)
        {
            topogramBoxCorner c = Build.Panel(g.transform, "Corner" + i).AddComponent<topogramBoxCorner>();
            c.corner = i;
            c.onColour = new Color(1, 0.92f, 0.016f, 1);
            // Pointer down and up on each corner start and end its drag.
            OnPointer(c.gameObject, EventTriggerType.PointerDown, c.onDragStart);
            OnPointer(c.gameObject, EventTriggerType.PointerUp, c.onDragEnd);
            box.corners[i] = c.gameObject;
        }
        return g;
    }

    // the default data set (the shipped placeholder slices) and the loaded custom set, shared by both managers
    static ctDataSet[] CTDataSets(ctSettingsManager manager)
    {
        GameObject data = Build.Obj("CT Data");
        // Both sets are components on the one "CT Data" object. The default has 1700 slices of
        // thickness 1; the custom set starts with only its name.
        ctDataSet def = data.AddComponent<ctDataSet>(), loaded = data.AddComponent<ctDataSet>();
        def.dataName = "Adult male"; def.numSlices = 1700; def.sliceThickness = 1;
        loaded.dataName = "Custom";
        ctDataParent parent = data.AddComponent<ctDataParent>();
        parent.dataName = def.dataName;
        // The parent lists the default set only.
        parent.dataSets = new List<ctDataSet> { def };
        manager.defaultSet = def; manager.loadedSet = loaded;
        // Order is default then custom; CTDataPanel reads them as sets[0] and sets[1].
        return new[] { def, loaded };
    }

    // custom data: import (file dialog), the placed range with its two sliders, width and topogram use, removal
    static ctDataManager CTDataPanel(Room r, ctSettingsManager manager, ctDataSet[] sets)
    {
        Transform ui = r.gameGui;
        ctDataManager data = manager.gameObject.AddComponent<ctDataManager>();
        data.defaultSet = sets[0]; data.loadedSet = sets[1];
        data.loadFolder = manager.gameObject.AddComponent<loadImageFolder>();
        data.dcmConverter = manager.gameObject.AddComponent<dcmToJpg>();
        Transform panel = Build.Panel(ui, "Data").transform;
        Build.Button(panel, "Load", data.newDataSet, "Load data");
        Build.Button(panel, "Remove", data.removeDataSetButton, "Remove data");
        // The loading screen is made under the game GUI rather than the data panel.
        data.loadFolder.loadingScreen = Build.Panel(ui, "Loading", false);
        data.loadFolder.loadingScreenText = Build.Text(data.loadFolder.loadingScreen.transform, "Text");
        RectTransform body = Build.UI("Patient", panel).GetComponent<RectTransform>();
        body.sizeDelta = new Vector2(100, 400);
        body.position = new Vector3(200, 900, 0);
        // The body rect is 100 × 400, positioned at (200, 900), and both range sliders are built
        // inside it.
        data.patientImage = body;
        data.scanoGramImage = Build.UI("Scanogram", body).AddComponent<RawImage>();
        data.scanoGramImage.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        // The first pass builds StartSlider and the second EndSlider; each is stored in the
        // matching field.
        foreach (bool end in new[] { false, true })
        {
            dragSlider slider = Build.Panel(body, end ? "EndSlider" : "StartSlider").AddComponent<dragSlider>();
            slider.endPoint = end; slider.patientImage = body; slider.ctManager = data;
            OnPointer(slider.gameObject, EventTriggerType.PointerDown, slider.onClickDown);
            OnPointer(slider.gameObject, EventTriggerType.PointerUp, slider.onClickUp);
            if (end) data.endSlider = slider.transform; else data.startSlider = slider.transform;
        }
        data.optionsPanel = Build.UI("Options", panel);
        data.widthSlider = Build.UI("Width", data.optionsPanel.transform).AddComponent<Slider>();
        // The value is set to 1 before the listener is added, so setWidth is not called for this
        // starting value.
        data.widthSlider.minValue = 0.5f; data.widthSlider.maxValue = 1.5f; data.widthSlider.value = 1;
        data.widthSlider.onValueChanged.AddListener(data.setWidth);
        data.widthText = Build.Text(data.optionsPanel.transform, "WidthText");
        // The toggle is created on before setTopo is attached, so that initial state reaches no
        // handler.
        data.topoToggle = Build.Toggle(data.optionsPanel.transform, "UseInTopogram", true);
        data.topoToggle.onValueChanged.AddListener(data.setTopo);
        // the list of data sets, a scrollList like the browser's
        scrollList sl = ScrollList(panel, "DataSets", 200, r.gold.scrollers[0].listButton);
        populateDataSetsScroll pop = sl.gameObject.AddComponent<populateDataSetsScroll>();
        pop.scroller = sl;
        // This is the "CT Data" object holding both sets and the parent.
        pop.dataSets = sets[0].gameObject;
        return data;
    }

    // the reference panel beside the slice viewer, the CT standard and its replay, the score
    static void CTStandardPanel(Room r, Transform prefabs, GameObject monitor, Dropdown instructions, ctDataManager data)
    {
        Transform ui = r.gameGui;
        GameObject std = r.standard.gameObject;
        ((ctStandard)r.standard).dataManager = data;
        std.AddComponent<CTScore>();
        goldCT gold = std.AddComponent<goldCT>();
        standardsUI sui = std.AddComponent<standardsUI>();
        sui.goldPanel = Build.Panel(ui, "Reference");
        // its screen rect at the left (position its bottom-left corner): a click outside it closes it
        RectTransform rect = ((CTstandardsManager)r.standards).goldPanel = sui.goldPanel.GetComponent<RectTransform>();
        rect.position = new Vector3(40, 120, 0);
        rect.sizeDelta = new Vector2(600, 880);
        Build.Button(ui, "ShowReference", r.standards.displayGold, "Reference");
        // the CT save refuses a standard without a topogram and a scan
        Button save = r.adminDropDown.transform.Find("SaveStandard").GetComponent<Button>();
        // RemoveAllListeners clears only listeners added in code, leaving saveStandard as the only
        // code listener. Without it, any save listener added earlier would also run.
        save.onClick.RemoveAllListeners();
        save.onClick.AddListener(((ctStandard)r.standard).saveStandard);
        Transform p = sui.goldPanel.transform;
        gold.goldSliceImage = Build.UI("Slice", p).AddComponent<RawImage>();
        sui.monitorPanel = monitor;
        // With standard true, the reference box has no corners.
        sui.scanBox = CTScanBox(prefabs, "ReferenceBox", true);
        sui.topoBackground = Build.UI("Background", p).GetComponent<RectTransform>();
        sui.topoBackground.sizeDelta = new Vector2(256, 512);
        sui.topoBackground.localPosition = new Vector3(20, 860, 0); // its top-left corner, below the panel's top
        // One RawImage is shared by the standards UI and the gold CT component.
        sui.topoImage = gold.goldTopoImage = Build.UI("Image", sui.topoBackground).AddComponent<RawImage>();
        sui.topoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(256, 512);
        sui.instructionsDropDown = instructions;
        string[] names = { "TopoAngle", "TableDir", "TableDist", "DoseHeading", "Dosage", "DoseRate", "DoseDuration", "ScanHeading",
            "SliceThickness", "SliceInterval", "KVp", "mA", "DoseMod", "ScanDir", "HeadToToe", "Instructions", "Comments" };
        // t[i] holds the text named names[i], e.g. t[10] is "KVp" for kvpText. Inserting a name
        // shifts every later index in the assignments below.
        Text[] t = new Text[names.Length];
        for (int i = 0; i < names.Length; i++) t[i] = Build.Text(p, names[i]);
        sui.topoAngleText = t[0]; sui.tableDirText = t[1]; sui.tableDistText = t[2];
        sui.doseHeadingText = t[3]; sui.dosageText = t[4]; sui.doseRateText = t[5]; sui.doseDurationText = t[6];
        sui.scanHeadingText = t[7]; sui.sliceThicknessText = t[8]; sui.sliceIntervalText = t[9]; sui.kvpText = t[10];
        sui.maText = t[11]; sui.doseModText = t[12]; sui.scanDirText = t[13]; sui.headToToeText = t[14];
        sui.instructionsText = t[15]; sui.commentsText = t[16];
    }
}
