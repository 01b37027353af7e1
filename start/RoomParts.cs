// Room parts the room builders call: the first-person camera rig and orbit camera (R8), the
// collision warning (R11), the placeable monitor (R10), the light switches and CT lasers (R12)
// and the UI widgets (R13).
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // a private inspector field, as the scene file (or the editor's Reset) sets it
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    // the scene's single object of a type: the one built already, else a new one
    static T Single<T>(string name) where T : Component
    {
        T found = Object.FindObjectOfType<T>();
        return found != null ? found : Build.Add<T>(name);
    }

    static GameObject Block(string name, Transform parent, Vector3 position, Vector3 size, int layer = 0)
    {
        GameObject g = Build.Obj(name, parent);
        g.transform.localPosition = position;
        g.layer = layer;
        g.AddComponent<MeshRenderer>();
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }

    // Camera 0 is the walking body's eye (FirstPersonMovement, Jump, GroundCheck, FirstPersonLook,
    // Zoom) standing at start facing yaw, which is also the room view point; camera 1 orbits a point
    // (cameraRotate, step buttons in controls); the room's other cameras follow. The floor is one
    // the machine's parts ignore.
    static cameraManager CameraRig(Transform controls, Vector3 start, float yaw, Vector3 orbitAt, params GameObject[] cameras)
    {
        GameObject body = Build.Obj("Player");
        body.tag = "Player";
        body.layer = 30;
        body.transform.position = start;
        body.transform.rotation = Quaternion.Euler(0, yaw, 0);
        body.AddComponent<Rigidbody>();
        BoxCollider box = body.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.9f, 0);
        box.size = new Vector3(0.5f, 1.8f, 0.5f);
        body.AddComponent<FirstPersonMovement>();
        SetField(body.AddComponent<Jump>(), "groundCheck", Build.Add<GroundCheck>("GroundCheck", body.transform));
        Camera eye = Build.Camera("Main Camera", body.transform, true);
        eye.transform.localPosition = new Vector3(0, 1.6f, 0);
        SetField(eye.gameObject.AddComponent<FirstPersonLook>(), "character", body.transform);
        eye.gameObject.AddComponent<Zoom>();
        GameObject floor = Block("Floor", null, new Vector3(0, -0.05f, 0), new Vector3(20, 0.1f, 20));

        GameObject pivot = Build.Obj("OrbitCamera", null, false);
        pivot.transform.position = orbitAt;
        cameraRotate orbit = pivot.AddComponent<cameraRotate>();
        Build.Camera("Camera", pivot.transform, true).transform.localPosition = new Vector3(0, 0, -3);
        Transform steps = Build.UI("OrbitControls", controls).transform;
        Build.Button(steps, "Left", () => orbit.rotateCamX(-1), "<");
        Build.Button(steps, "Right", () => orbit.rotateCamX(1), ">");
        Build.Button(steps, "Up", () => orbit.rotateCamY(-1), "^");
        Build.Button(steps, "Down", () => orbit.rotateCamY(1), "v");
        Build.Button(steps, "Reset", orbit.resetCamera, "Reset");

        cameraManager manager = Single<cameraManager>("CameraManager");
        manager.cameraGOs = new[] { eye.gameObject, pivot }.Concat(cameras).ToArray();
        Single<inputManager>("InputManager");
        jumpToRoom room = Build.Add<jumpToRoom>("RoomView");
        room.pos = start;
        room.rot = yaw;
        noPhysicsCollisionManager collisions = Single<noPhysicsCollisionManager>("CollisionManager");
        collisions.objectsToIgnore = collisions.objectsToIgnore.Append(floor.GetComponent<Collider>()).ToArray();
        return manager;
    }

    // The red flash and bump sound of noPhysicsCollisionManager.
    static collisionWarning CollisionWarning(Transform canvas)
    {
        noPhysicsCollisionManager manager = Single<noPhysicsCollisionManager>("CollisionManager");
        collisionWarning warning = Build.UI("CollisionWarning", canvas).AddComponent<collisionWarning>();
        warning.red = Build.Panel(warning.transform, "Red", false).GetComponent<Image>();
        warning.redColour = new Color(1, 0, 0, 0.5f);
        warning.offColour = new Color(1, 0, 0, 0);
        warning.collisionSound = manager.bumpSound = manager.gameObject.AddComponent<AudioSource>();
        warning.manager = manager;
        manager.warning = warning;
        return warning;
    }

    // The monitor, placed with the mouse on the rail's wall (layer 16) and snapped to the line
    // through the rail's points; hide is hidden while placing.
    static placeObject Monitor(Transform monitor, Vector3[] rail, params GameObject[] hide)
    {
        Bounds span = new Bounds(rail[0], Vector3.zero);
        foreach (Vector3 p in rail) span.Encapsulate(p);
        Transform wall = Block("MonitorRail", null, span.center, span.size + new Vector3(0.1f, 0.6f, 0.1f), 16).transform;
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
        roomLights lights = Block("LightSwitch", room, new Vector3(-3, 1.2f, 4.9f), new Vector3(0.1f, 0.15f, 0.05f)).AddComponent<roomLights>();
        lights.lights = new[] { Build.Obj("CeilingLights", room) };
        lights.nightLights = new[] { Build.Obj("NightLights", room) };
        lights.lightmappedObjects = new[] { Block("Walls", room, new Vector3(0, 1.5f, 5), new Vector3(10, 3, 0.1f)) };
        lights.lightmappedObjects[0].GetComponent<Renderer>().lightmapIndex = 0;
        lights.lightprobedObjects = new[] { Block("Cabinet", room, new Vector3(4, 0.5f, 4.5f), new Vector3(1, 1, 0.5f)) };
        if (xRayLight)
            Block("XRayLightSwitch", room, new Vector3(-2.7f, 1.2f, 4.9f), new Vector3(0.1f, 0.15f, 0.05f)).AddComponent<xRayLight>().xRayLightObject = Build.Obj("XRayLight", room, false);
        return lights;
    }

    // The CT room's laser switch: the lasers on turn the given room lights off.
    static ctLasers CtLasers(Transform room, params GameObject[] lightsToTurnOff)
    {
        ctLasers lasers = Block("LaserSwitch", room, new Vector3(-2.7f, 1.2f, 4.9f), new Vector3(0.1f, 0.15f, 0.05f)).AddComponent<ctLasers>();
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
}
