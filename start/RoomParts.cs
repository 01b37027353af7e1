// Room parts the room builders add to the shared room (RoomCommon): the walking and orbit cameras
// (R8), the patient's joints, panels and presets (R9), the placeable monitor (R10), the collision
// warning (R11), the light switches and CT lasers (R12) and the UI widgets (R13).
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // The player's body (tag "Player") gets its collider, standing on a floor the machine ignores,
    // GroundCheck at the feet and Jump.
    static void PlayerBody(Room r)
    {
        GameObject body = r.cameras.cameraGOs[0];
        float height = body.transform.position.y;
        body.tag = "Player";
        body.layer = r.cameras.playerCollisionLayer;
        BoxCollider box = body.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.9f - height, 0);
        box.size = new Vector3(0.5f, 1.8f, 0.5f);
        GroundCheck ground = Build.Add<GroundCheck>("GroundCheck", body.transform);
        ground.transform.localPosition = new Vector3(0, -height, 0);
        Set(body.AddComponent<Jump>(), "groundCheck", ground);
        GameObject floor = Box("Floor", null, new Vector3(0, -0.05f, 0), new Vector3(20, 0.1f, 20));
        noPhysicsCollisionManager collisions = Object.FindObjectOfType<noPhysicsCollisionManager>();
        collisions.objectsToIgnore = collisions.objectsToIgnore.Append(floor.GetComponent<Collider>()).ToArray();
    }

    // The player's camera gets Zoom; an orbit camera round orbitAt (cameraRotate, step buttons) joins
    // the cameras; the room view (jumpToRoom) is the player's start.
    static jumpToRoom CameraRig(Room r, Vector3 orbitAt)
    {
        GameObject body = r.cameras.cameraGOs[0];
        r.camera.gameObject.AddComponent<Zoom>();

        GameObject pivot = Build.Obj("OrbitCamera", null, false);
        pivot.transform.position = orbitAt;
        cameraRotate orbit = pivot.AddComponent<cameraRotate>();
        Camera cam = Build.Camera("Camera", pivot.transform, true);
        cam.transform.localPosition = new Vector3(0, 0, -3);
        r.cameras.cameraGOs = r.cameras.cameraGOs.Append(pivot).ToArray();
        r.cameras.cameras = r.cameras.cameras.Append(cam).ToArray();
        Transform steps = Build.UI("OrbitControls", r.gameGui).transform;
        Build.Button(steps, "Left", () => orbit.rotateCamX(-1), "<");
        Build.Button(steps, "Right", () => orbit.rotateCamX(1), ">");
        Build.Button(steps, "Up", () => orbit.rotateCamY(-1), "^");
        Build.Button(steps, "Down", () => orbit.rotateCamY(1), "v");
        Build.Button(steps, "Reset", orbit.resetCamera, "Reset");

        jumpToRoom room = Object.FindObjectOfType<jumpToRoom>() ?? Build.Add<jumpToRoom>("jumpToRoom");
        room.pos = body.transform.position;
        room.rot = body.transform.eulerAngles.y;
        return room;
    }

    // The scene's noPhysicsCollisionManager with its warning: a red flash (an image of its own, since
    // collisionWarning hides it) and a bump sound.
    static collisionWarning CollisionWarning(Transform canvas)
    {
        noPhysicsCollisionManager manager = Build.Add<noPhysicsCollisionManager>("noPhysicsCollisionManager");
        collisionWarning warning = Build.UI("CollisionWarning", canvas).AddComponent<collisionWarning>();
        warning.red = Build.Panel(warning.transform, "Red", false).GetComponent<Image>();
        warning.redColour = new Color(1, 0, 0, 0.5f);
        warning.offColour = new Color(1, 0, 0, 0);
        warning.collisionSound = manager.bumpSound = manager.gameObject.AddComponent<AudioSource>();
        manager.bumpSound.clip = new AudioClip { name = "Bump" };
        warning.manager = manager;
        manager.warning = warning;
        return warning;
    }

    // The moving parts stop and back off on contact (noPhysicsCollision, a trigger collider); the
    // parts each touches at rest (its own column and collimator) are ignored. The machine's colliders
    // ignore the player (ignoreCollision), again when the player's body comes back from another
    // camera (ignoreCollisionOnEnable).
    static void Collisions(params GameObject[] parts)
    {
        noPhysicsCollisionManager manager = Object.FindObjectOfType<noPhysicsCollisionManager>();
        machineGeneral machine = Object.FindObjectOfType<machineGeneral>();
        GameObject player = GameObject.FindWithTag("Player");
        ignoreCollision ignore = machine.gameObject.AddComponent<ignoreCollision>();
        ignore.characterController = player;
        ignore.characterCollider = player.GetComponent<Collider>();
        ignore.objectsToIgnore = machine.machineParts.Select(p => p.transform).ToArray();
        ignore.colliders = machine.machineParts.SelectMany(p => p.GetComponentsInChildren<Collider>(true)).ToArray();
        player.AddComponent<ignoreCollisionOnEnable>().parentScript = ignore;
        foreach (GameObject part in parts)
        {
            Collider own = part.GetComponent<Collider>();
            own.isTrigger = true;
            part.AddComponent<noPhysicsCollision>();
            Bounds near = new Bounds(own.bounds.center, own.bounds.size + Vector3.one * 0.02f);
            manager.objectsToIgnore = manager.objectsToIgnore.Concat(Object.FindObjectsOfType<Collider>()
                .Where(c => c != own && !manager.objectsToIgnore.Contains(c) && c.bounds.Intersects(near))).ToArray();
        }
    }

    // The patient's dependent joints (upper arms with shoulders, forearm twists, the chest after the
    // spine, wrist limits), eyes and mouth; the limb panel (patientGui), the move panel (movePatient)
    // and the presets form: the list (populateInitialScroll) loaded on release over Load
    // (guiSetInitialPose), a name to save the pose under and Delete (initialPositions), Tab-cycled.
    static void PatientParts(Room r)
    {
        patientControl pc = r.patientControl;
        bodyPart Limb(string part) { return r.patient.limbs.First(l => l.name == part).GetComponent<bodyPart>(); }
        Transform Joint(string part) { return Limb(part).transform.parent; }
        // presets the room has not put on a place of its own (a bed, a table) stand on a spot
        Transform spot = null;
        foreach (patientPosition pos in pc.initialPositionsList.GetComponents<patientPosition>())
            if (pos.parent == null) pos.parent = spot ?? (spot = Build.Obj("PatientSpot").transform);
        foreach (string side in new[] { "left", "right" })
        {
            bodyPart plain = Limb(side + "UpperArm");
            upperArm upper = plain.gameObject.AddComponent<upperArm>();
            upper.displayName = plain.displayName;
            upper.jointsToMove = plain.jointsToMove;
            upper.flex = upper.adduct = upper.rotate = true;
            Object.DestroyImmediate(plain);
            shoulder sh = Build.Add<shoulder>(side + "Shoulder", Joint("spine"));
            sh.transform.localPosition = upper.transform.parent.localPosition;
            sh.patientParent = r.patient.transform.parent;
            sh.armJoint = Joint(side + "ForeArm");
            sh.heightMin = -0.5f; sh.heightMax = 0.5f; sh.zMin = -0.5f; sh.zMax = 0.5f;
            sh.upMax = new Vector3(0, 0, side == "left" ? -20 : 20);
            sh.forwardMax = new Vector3(-20, 0, 0);
            upper.shoulderObject = sh.gameObject;
            Build.Add<foreArm>(side + "ForeArmTwist", Joint(side + "ForeArm")).arm = Limb(side + "ForeArm");
        }
        spine8 chest = Build.Add<spine8>("chest", Joint("pelvis"));
        chest.transform.localPosition = new Vector3(0, 0.55f, 0);
        chest.inputTransform = Joint("spine");
        chest.xMulti = chest.yMulti = chest.zMulti = 0.5f;
        Limb("leftForeArm").rotateOrder3 = Limb("rightForeArm").rotateOrder3 = 3;
        foreach (string side in new[] { "left", "right" })
        {
            bodyPart hand = Limb(side + "Hand");
            hand.limitRot = true;
            hand.limitMin = new Vector3(-45, -30, -20);
            hand.limitMax = new Vector3(45, 30, 20);
        }
        eyes eye = Build.Add<eyes>("Eyes", Joint("head"));
        eye.headJoint = Joint("head");
        eye.leftEye = Build.Obj("leftEye", Joint("head")).transform;
        eye.rightEye = Build.Obj("rightEye", Joint("head")).transform;
        eye.leftEyeJoint = Build.Obj("leftEyelid", Joint("head")).transform;
        eye.rightEyeJoint = Build.Obj("rightEyelid", Joint("head")).transform;
        eye.eyeTarget = Build.Obj("EyeTarget", Joint("head")).transform;
        eye.eyeTarget.localPosition = new Vector3(0, 0, 1);
        eye.blinkCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        expression mouth = Build.Add<expression>("Mouth", Joint("head"));
        mouth.leftMouth = Build.Obj("leftMouth", mouth.transform).transform;
        mouth.rightMouth = Build.Obj("rightMouth", mouth.transform).transform;
        mouth.maxSmile = new Vector3(0, 0, 15);

        // the limb buttons sit in the panel patientGui shows while a part is selected (active at first,
        // for its Start to read their labels)
        patientGui gui = pc.gameObject.AddComponent<patientGui>();
        Transform limbs = Build.UI("LimbPanel", r.canvas).transform;
        gui.patientGuiObject = Build.Panel(limbs, "Part");
        gui.textTitle = Build.Text(gui.patientGuiObject.transform, "Title");
        gui.buttons = new[] { "Flex", "Extend", "Abduct", "Adduct", "Lateral", "Medial" }.Select(n =>
        {
            Button b = Build.Button(gui.patientGuiObject.transform, n, null, n);
            b.gameObject.AddComponent<limbButtonEvents>();
            return b;
        }).ToArray();

        movePatient mover = pc.gameObject.AddComponent<movePatient>();
        mover.Patient = pc.patientParent;
        mover.maxMove = new Vector3(0.5f, 0.3f, 0.5f);
        mover.minMove = -mover.maxMove;
        Transform move = Build.UI("MovePanel", r.gameGui).transform;
        foreach ((string name, UnityAction<float> start, float speed, UnityAction stop) in new (string, UnityAction<float>, float, UnityAction)[]
        {
            ("Left", mover.startMoveX, -1, mover.stopMoveX), ("Right", mover.startMoveX, 1, mover.stopMoveX),
            ("Down", mover.startMoveY, -1, mover.stopMoveY), ("Up", mover.startMoveY, 1, mover.stopMoveY),
            ("Back", mover.startMoveZ, -1, mover.stopMoveZ), ("Forward", mover.startMoveZ, 1, mover.stopMoveZ),
            ("TurnLeft", mover.startRotate, -1, mover.stopRotate), ("TurnRight", mover.startRotate, 1, mover.stopRotate),
        })
        {
            HeldButton(move, name, name, () => start(speed), stop);
        }

        form presets = Form(r.canvas, "Positions", "Positions", r.gameGui);
        presets.gameObject.AddComponent<tabCycleGroup>();
        scrollList scroller = pc.initialScroller = ScrollList(presets.transform, "List", 200, r.gold.scrollers[0].listButton, typeof(populateInitialScroll));
        populateInitialScroll populate = scroller.GetComponent<populateInitialScroll>();
        populate.scroller = scroller;
        populate.initialPositions = pc.initialPositionsList;
        guiSetInitialPose load = Build.Button(presets.transform, "Load", null, "Load").gameObject.AddComponent<guiSetInitialPose>();
        load.patientScript = pc;
        load.scroller = scroller;
        initialPositions saved = pc.gameObject.AddComponent<initialPositions>();
        saved.initialPositionsObject = pc.initialPositionsList;
        saved.patientPositions = pc.initialPositionsList.GetComponents<patientPosition>().ToList();
        InputField title = Build.Input(presets.transform, "Name");
        // Save and Delete refill the list from the saved positions
        void Refresh() { populate.updateInitialPositions(); scroller.refreshScroll(); }
        Build.Button(presets.transform, "Save", () => { saved.saveInitialPosition(title.text); Refresh(); }, "Save");
        Build.Button(presets.transform, "Delete", () => { saved.deleteInitialPosition(scroller.selectedRow); Refresh(); }, "Delete");
    }

    // The monitor, placed with the mouse on the rail's wall (layer 16) and snapped to the line
    // through the rail's points (placeObject, populateLines); hide is hidden while placing.
    static placeObject Monitor(Transform monitor, Vector3[] rail, params GameObject[] hide)
    {
        Bounds span = new Bounds(rail[0], Vector3.zero);
        foreach (Vector3 p in rail) span.Encapsulate(p);
        Transform wall = Box("MonitorRail", null, span.center, span.size + new Vector3(0.1f, 0.6f, 0.1f), 16).transform;
        placeObject place = Build.Add<placeObject>("MonitorPlacer");
        place.objectToPlace = monitor;
        place.useLineSnap = true;
        place.linePoints = new Vector3[rail.Length];
        place.gameObject.AddComponent<populateLines>().points = rail.Select((p, i) =>
        {
            Transform t = Build.Obj("Point" + i, wall).transform;
            t.position = p;
            return t;
        }).ToArray();
        place.gameObject.AddComponent<hideWhilePlacing>().toHide = hide;
        monitor.gameObject.AddComponent<resetMonitorRotation>().placing = place;
        return place;
    }

    // The room's light switch (lit or dark: lights, lightmaps, light probes, night lights) and the
    // X-ray room's warning light switch.
    static roomLights LightSwitches(Transform room, bool xRayLight)
    {
        roomLights lights = Box("LightSwitch", room, new Vector3(-3, 1.2f, 4.9f), new Vector3(0.1f, 0.15f, 0.05f)).AddComponent<roomLights>();
        lights.lights = new[] { Build.Obj("CeilingLights", room) };
        lights.nightLights = new[] { Build.Obj("NightLights", room) };
        lights.lightmappedObjects = new[] { Box("Walls", room, new Vector3(0, 1.5f, 5), new Vector3(10, 3, 0.1f)) };
        lights.lightmappedObjects[0].GetComponent<Renderer>().lightmapIndex = 0;
        lights.lightprobedObjects = new[] { Box("Cabinet", room, new Vector3(4, 0.5f, 4.5f), new Vector3(1, 1, 0.5f)) };
        if (xRayLight)
            Box("XRayLightSwitch", room, new Vector3(-2.7f, 1.2f, 4.9f), new Vector3(0.1f, 0.15f, 0.05f)).AddComponent<xRayLight>().xRayLightObject = Build.Obj("XRayLight", room, false);
        return lights;
    }

    // The CT room's laser switch: the lasers on turn the given room lights off.
    static ctLasers CtLasers(Transform room, params GameObject[] lightsToTurnOff)
    {
        ctLasers lasers = Box("LaserSwitch", room, new Vector3(-2.7f, 1.2f, 4.9f), new Vector3(0.1f, 0.15f, 0.05f)).AddComponent<ctLasers>();
        lasers.lasers = new[] { Build.Obj("LaserAxial", room, false), Build.Obj("LaserSagittal", room, false), Build.Obj("LaserCoronal", room, false) };
        lasers.lightsToTurnOff = lightsToTurnOff;
        return lasers;
    }

    // A form: its header drags it while moveable, its Close button closes it; opened by a button.
    static form Form(Transform canvas, string name, string title, Transform opener)
    {
        GameObject panel = Build.Panel(canvas, name, false);
        Text header = Build.Text(panel.transform, "Header");
        form f = panel.AddComponent<form>();
        f.title = title;
        f.header = header;
        f.dragScript = header.gameObject.AddComponent<dragPanel>();
        f.closeButton = Build.Button(panel.transform, "Close", f.closeForm, "X").gameObject;
        Build.Button(opener, name, f.openForm, title);
        return f;
    }

    // A combo box: the Open button shows the drop-down of options; an option click sets the choice.
    static comboBox ComboBox(Transform parent, string name, string[] options, comboBox.OnChange onChange)
    {
        comboBox combo = Build.UI(name, parent).AddComponent<comboBox>();
        combo.selectedText = Build.Text(combo.transform, "Selected");
        GameObject drop = Build.Panel(combo.transform, name + "Options", false);
        drop.AddComponent<comboDropDown>();
        Build.Button(combo.transform, "Open", () => drop.SetActive(!drop.activeSelf), "v");
        foreach (string o in options)
        {
            Button b = Build.Button(drop.transform, o, null, o);
            comboOptionButton option = b.gameObject.AddComponent<comboOptionButton>();
            option.textObject = b.GetComponentsInChildren<Text>(true)[0];
            b.onClick.AddListener(option.click);
        }
        combo.onChange = onChange;
        return combo;
    }

    // A drop-down menu: its button opens a panel of options, each as wide as its label's fit.
    static dropDownPanel DropDownMenu(Transform parent, string name, params (string label, float width, UnityAction action)[] options)
    {
        GameObject panel = Build.Panel(parent, name + "Panel", false);
        Build.Button(parent, name, () => panel.SetActive(!panel.activeSelf), name);
        foreach ((string label, float width, UnityAction action) in options)
        {
            Button b = Build.Button(panel.transform, label, action, label);
            b.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 30);
            b.gameObject.AddComponent<LayoutElement>();
            b.gameObject.AddComponent<optionButton>().textObject = b.GetComponentsInChildren<Text>(true)[0];
        }
        return panel.AddComponent<dropDownPanel>();
    }

    // Check boxes of which one at most is on (one must be, as oneMustBeOn); the first starts on.
    static Toggle[] MultiCheckBox(Transform parent, params (string name, UnityAction<bool> changed)[] boxes)
    {
        Toggle[] toggles = boxes.Select((b, i) => Build.Toggle(parent, b.name, i == 0)).ToArray();
        for (int i = 0; i < toggles.Length; i++)
        {
            multiCheckBox check = toggles[i].gameObject.AddComponent<multiCheckBox>();
            check.linkedToggles = toggles;
            toggles[i].onValueChanged.AddListener(on => check.valueChange());
            toggles[i].onValueChanged.AddListener(boxes[i].changed);
        }
        return toggles;
    }

    // Everything above in a room: cameras, patient, collisions of the given parts, the monitor on a
    // rail behind the console, lights, the View menu (room view, skeleton, place the monitor) and the
    // View options form (camera combo box, body or skeleton check boxes).
    static void RoomParts(Room r, bool xRayLight, params GameObject[] colliding)
    {
        jumpToRoom room = CameraRig(r, r.patient.transform.position + Vector3.up);
        PatientParts(r);
        Collisions(colliding);
        placeObject place = Monitor(Object.FindObjectOfType<xRayScreenDisplay>().transform, new[] { new Vector3(1, 1.8f, -1.5f), new Vector3(2, 1.8f, -1.5f), new Vector3(3, 2.2f, -1.5f) }, r.gameGui.Find("MovePanel").gameObject);
        LightSwitches(Build.Obj("Lights").transform, xRayLight);
        DropDownMenu(r.gameGui, "View", ("Room view", 120, room.toRoom), ("Skeleton", 100, r.skeleton.toggle), ("Place monitor", 160, place.place));
        form options = Form(r.canvas, "ViewOptions", "View options", r.gameGui);
        ComboBox(options.transform, "CameraView", r.cameras.cameraGOs.Select(g => g.name).ToArray(), r.cameras.switchCamera);
        MultiCheckBox(options.transform, ("Body", on => { if (on) r.skeleton.off(); }), ("Skeleton", on => { if (on) r.skeleton.on(); }));
    }
}
