/*
 * Drives a CT room scene end to end through a scripted input runner (click, type, hold, mouse,
 * key, set and wait commands) and checks the settings singletons, scene objects and on-screen
 * text. The helpers build on each other. Play opens the room, enters edit mode or the tutorial and
 * puts the patient in. Topogram must come before Box and Scan, because scan boxes are drawn on the
 * topogram image. SaveStandard writes Brain.dat, which PickStandard then chooses in the standards
 * browser. WriteDicom and Import make small synthetic DICOM folders and feed them through the file
 * browser's input reader, and each test ends by requiring that no engine errors were logged.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CTRoomTests : EngineTest
{
    /// <summary>
    /// Paths into the scene hierarchy; the short prefixes are joined onto G, so Sc + "TakeScan"
    /// resolves to "Canvas/GameGui/Scan/TakeScan".
    /// </summary>
    const string G = "Canvas/GameGui/", Modal = "Canvas/ModalPanel/Panel/";
    /// <summary>
    /// The first cloned list button in the standards browser, clicked to choose a saved standard
    /// once the tutorial menu is open.
    /// </summary>
    const string Pick = "Canvas/MenuGui/StandardsPanel/List3/Content/ListButton(Clone)";
    const string Sc = G + "Scan/", Tp = G + "Topogram/", V = G + "Viewer/", Inj = G + "Injector/", D = G + "Data/";
    /// <summary>
    /// Properties, so each use calls Instance() again instead of holding one reference across
    /// several Open calls.
    /// </summary>
    static ctSettingsManager M => ctSettingsManager.Instance();
    static ctSettings S => ctSettings.Instance();
    /// <summary>
    /// Passes when the summed absolute difference of both coordinates is under 1e-3; for example
    /// (0.2, 0.1) against (0.2005, 0.1004) sums to 0.0009 and passes.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) { Assert.True(Mathf.Abs(expected.x - actual.x) + Mathf.Abs(expected.y - actual.y) < 1e-3f, expected.x + "," + expected.y + " != " + actual.x + "," + actual.y); }

    /// <summary>
    /// Every test and helper reopens the room through this, so the room index passed to OpenRoom is
    /// kept in one place.
    /// </summary>
    void Open() { OpenRoom(2); }

    // edit mode (2: admin login, a new standard Brain) or the tutorial started (0); the patient
    // in, the table moved in by 0.4
    void Play(int mode = 2)
    {
        Open();
        if (mode == 2)
        {
            Admin();
            // The wait lets the submitted standard take effect before the mode is asserted.
            Run("click Canvas/MenuGui/Admin/MainAdmin/New", "type Canvas/MenuGui/Admin/NewStandard/NameInput Brain",
                "click Canvas/MenuGui/Admin/NewStandard/Submit", "wait 0.1");
            Assert.Equal(2, modes.mode);
        }
        else Run("click Canvas/MenuGui/Main/Tutorial", "click Canvas/MenuGui/Tutorial/Start");
        PatientIn();
    }

    // the first preset (supine, head first) loaded with the positions form
    void PatientIn()
    {
        FirstPreset();
        Assert.True(patientControl.patientInRoom);
        // Key 2 selects machine part 0 (see T9), and that part's In button on the table controller
        // is then held for one second.
        Run("key 2", "wait 0.05", "hold Room/TableController/Model/In 1");
    }

    void Topogram(float seconds = 1.5f)
    {
        // The wait must cover the whole topogram: T3 passes 5.2 seconds for a 1000 mm length, and
        // a wait that is too short fails the assertion below.
        Run("click " + Tp + "TakeTopogram", "wait " + seconds);
        Assert.True(M.topogramTaken);
    }

    // the pointer moved to fractions of the topogram's size (as scaled by the UI scale)
    static string OnTopogram(float x, float y)
    {
        RectTransform image = Find<RectTransform>(Tp + "Background/Image");
        // The image's size delta is scaled by the UI scale so that the fractions map to real
        // screen distances.
        Vector2 size = Quavoro.Rendering.DPIScaleUI.Instance.ScaledSizeDelta(image.sizeDelta);
        // The offset runs right and down from the image's position, so y grows downward; with a
        // scaled size of 400x300, (0.5, 0.5) lands at position + (200, -150).
        Vector3 p = image.position + new Vector3(x * size.x, -y * size.y, 0);
        // Invariant formatting keeps a dot as the decimal separator whatever the culture, so the
        // runner can parse the coordinates.
        return System.FormattableString.Invariant($"mouse {p.x} {p.y}");
    }

    // draws a scan box on the topogram from one point to another, given as fractions of its size
    void Box(float x0, float y0, float x1, float y1)
    {
        // Press, move and release on the image is a drag, and T2 shows that the new scan's
        // startPos and endPos equal the two fraction pairs.
        Run(OnTopogram(x0, y0), "press " + Tp + "Background/Image", OnTopogram(x1, y1), "release");
    }

    void Scan(float seconds = 2)
    {
        Run("click " + Sc + "TakeScan", "wait " + seconds);
        Assert.True(M.scanTaken);
    }

    /// <summary>
    /// The folder and file follow the Head/Routine category and the name Brain that Play types into
    /// the new standard.
    /// </summary>
    string StandardFile => Path.Combine(dataDir, "..", "Standards", "ct", "Head", "Routine", "Brain.dat");

    // in admin mode: a topogram, one scan with kVp up one step and comments, saved as Head/Routine/Brain;
    // with armOut the left upper arm turned out 10 degrees
    void SaveStandard(bool armOut = false)
    {
        Play();
        if (armOut) TurnArm("Lateral");
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        // One kVp step up and instruction set 1; T5 later reads these back from the reference
        // panel as "KVp: 100" and "Breathe in".
        Run("click " + Sc + "KVp/Up", "set " + Sc + "Instructions 1", "type " + Sc + "Comments Arms up");
        Scan();
        Run("click " + G + "AdminDropDown/SaveStandard");
        Assert.True(File.Exists(StandardFile));
    }

    // the left upper arm selected and turned 10 degrees with a limb button (Lateral out, Medial back in)
    void TurnArm(string button)
    {
        // The limb is selected directly on patientControl rather than by clicking its mesh; the
        // short wait lets the limb panel appear before its button is held.
        One<patientControl>().selectBodyPart(One<patient>().limbs.First(l => l.name == "leftUpperArm").GetComponent<bodyPart>());
        Run("wait 0.02", "hold Canvas/LimbPanel/Part/" + button + " 0.5");
    }

    // the room anew, the standard picked in the browser, the tutorial started with the patient in
    void PickStandard()
    {
        Open();
        Tutorial();
        // Tutorial is expected to have picked a standard, and the gold selector must be valid
        // before the patient is brought in.
        Assert.True(M.ctGoldSelector.valid);
        PatientIn();
    }

    // an uncompressed 8-bit monochrome DICOM Part 10 file (explicit VR little endian), its first column white
    static void WriteDicom(string file, int size, byte value)
    {
        using BinaryWriter w = new BinaryWriter(File.Create(file));
        // Writes one data element: the group from the upper 16 bits and the element from the lower
        // 16 (0x280010 becomes 0x0028 then 0x0010), then the two-letter VR. OB takes two zero
        // bytes and a 32-bit length; other VRs take a 16-bit length.
        void El(int e, string vr, byte[] v)
        {
            w.Write((ushort)(e >> 16)); w.Write((ushort)e); w.Write(Encoding.ASCII.GetBytes(vr));
            if (vr == "OB") { w.Write((ushort)0); w.Write(v.Length); } else w.Write((ushort)v.Length);
            w.Write(v);
        }
        // A 128-byte zero preamble, then the "DICM" marker that readers look for at offset 128.
        w.Write(new byte[128]); w.Write(Encoding.ASCII.GetBytes("DICM"));
        // The UID ends in a NUL and the CS value ends in a space, so both values have the even
        // length DICOM requires.
        El(0x20010, "UI", Encoding.ASCII.GetBytes("1.2.840.10008.1.2.1\0"));
        El(0x280004, "CS", Encoding.ASCII.GetBytes("MONOCHROME2 "));
        // Each value is written as two bytes from BitConverter; size is used twice, once for rows
        // and once for columns.
        foreach ((int e, int v) in new[] { (0x280002, 1), (0x280010, size), (0x280011, size), (0x280100, 8), (0x280101, 8), (0x280102, 7), (0x280103, 0) })
            El(e, "US", System.BitConverter.GetBytes((ushort)v));
        // Pixel bytes run row by row over size*size bytes; i % size == 0 marks the first pixel of
        // each row, so with size 8 the bytes at 0, 8, 16 and so on are 255 and the rest hold
        // value.
        El(0x7FE00010, "OB", Enumerable.Range(0, size * size).Select(i => (byte)(i % size == 0 ? 255 : value)).ToArray());
    }

    // a folder of DICOM files, picked in the load dialog; waits for the import to end
    void Import(int files, int size)
    {
        // The folder is named after the size, so data8 and data512 stay separate when a test
        // imports both.
        string folder = Path.Combine(dataDir, "..", "data" + size);
        Directory.CreateDirectory(folder);
        // Each file gets its own fill value, 100 + i, so slices differ from one another.
        for (int i = 0; i < files; i++) WriteDicom(Path.Combine(folder, "im" + i + ".dcm"), size, (byte)(100 + i));
        // The reader answers the load dialog with the path of im0.dcm followed by a newline;
        // picking that one file loads the whole folder.
        Crosstales.FB.FileBrowser.Input = new StringReader(Path.Combine(folder, "im0.dcm") + "\n");
        Run("click " + D + "Load", "wait 0.5");
    }

    [Fact]
    public void T1_TopogramMovesTheTableAndStopsEarly()
    {
        Play(0);
        // With the tutorial started but no standard picked, the topogram is refused with a modal
        // message.
        Run("click " + Tp + "TakeTopogram");
        Assert.Equal("Please select a valid protocol", TextAt(Modal + "Message"));
        Run("click " + Modal + "OK");
        // the shipped Head/Routine standard starts the tutorial; the topogram runs with it
        PickStandard();
        Transform table = Host.Find("Room/Table/TableTop").transform;
        float start = table.localPosition.z;
        Run("click " + Tp + "250mmGroup/500mm", "click " + Tp + "APGroup/Lat", "click " + Tp + "TakeTopogram", "wait 0.5");
        // xUnit's precision argument rounds both values to one decimal place, so after 0.5 s the
        // table top must have moved about 0.2 from its start.
        Assert.Equal(start - 0.2f, table.localPosition.z, 1);
        Run("wait 2.5");
        Assert.True(M.topogramTaken);
        Assert.Equal(start, table.localPosition.z, 3);
        Assert.True(S.topoLat);
        Assert.Equal(256, M.topogramTexture.width);
        // A 500 mm topogram over the 1.7 m table length gives a slice span of 0.5 / 1.7, about
        // 0.294.
        Assert.Equal(0.5f / 1.7f, Mathf.Abs(S.topoSliceEnd - S.topoSliceStart), 2);

        // table out, stopped after a second: the topogram covers what was passed
        Run("click " + Tp + "TableInGroup/TableOut", "click " + Tp + "TakeTopogram", "wait 0.5");
        // With TableOut, z increases instead of decreasing.
        Assert.True(table.localPosition.z > start + 0.15f);
        Run("click " + Tp + "Stop", "wait 1");
        Assert.True(M.topogramTaken);
        Assert.Equal(start, table.localPosition.z, 3);
        // About one second of travel before Stop covers 0.1 to 0.15 of the length, that is 170 to
        // 255 of the 1700 mm.
        Assert.InRange(Mathf.Abs(S.topoSliceEnd - S.topoSliceStart), 0.1f, 0.15f);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T2_PlanScansOnTheTopogram()
    {
        Play();
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        Assert.Single(S.ctScans);
        Near(new Vector2(0.2f, 0.1f), S.ctScans[0].startPos);
        Near(new Vector2(0.8f, 0.6f), S.ctScans[0].endPos);
        Assert.Equal("Scan Number 1", TextAt(Sc + "SelectedScan"));

        // the end corner dragged, then each setting within its limits
        string box = Tp + "Background/Image/ScanBox(Clone)";
        // Dragging Corner2 moves only the end corner; startPos is left unchanged.
        Run("press " + box + "/Corner2", OnTopogram(0.9f, 0.7f), "release");
        Near(new Vector2(0.9f, 0.7f), S.ctScans[0].endPos);
        Run("click " + Sc + "Thickness/Up", "click " + Sc + "Thickness/Up", "click " + Sc + "Interval/Up");
        for (int i = 0; i < 5; i++) Run("click " + Sc + "KVp/Up", "click " + Sc + "mA/Down");
        // The expected strings line up in order with the names Thickness, Interval, KVp and mA.
        Assert.Equal(new[] { "2", "1", "140", "50" }, new[] { "Thickness", "Interval", "KVp", "mA" }.Select(n => TextAt(Sc + n + "/Value")));
        Run("click " + Sc + "DoseMod", "click " + Sc + "Reverse", "click " + Sc + "ScanInGroup/ScanOut", "set " + Sc + "Instructions 2", "type " + Sc + "Comments Arms up");
        ctSettings.ctScan first = S.ctScans[0];
        Assert.True(first.doseMod && first.reverseImages && first.tableOut);
        Assert.Equal(2, first.instructions);
        Assert.Equal("Arms up", first.comments);

        // a second box is selected; selecting the first again shows its settings, then the second
        Box(0.1f, 0.7f, 0.5f, 0.9f);
        // A new box becomes the selected scan, and the panel shows its own default settings.
        Assert.Equal(1, M.selectedScan);
        Assert.False(Find<Toggle>(Sc + "DoseMod").isOn);
        Run("click " + box);
        Assert.Equal(0, M.selectedScan);
        Assert.True(Find<Toggle>(Sc + "DoseMod").isOn);
        Assert.Equal("Arms up", Find<InputField>(Sc + "Comments").text);
        // "#2" addresses the second ScanBox(Clone) in the hierarchy.
        Run("click " + box + "#2");
        Assert.Equal(1, M.selectedScan);
        Run("click " + Sc + "Delete");
        Assert.Single(S.ctScans);
        // Deleting the selected second scan leaves the first, which still has the dragged end x of
        // 0.9.
        Assert.Equal(0.9f, S.ctScans[0].endPos.x, 3);
        Run("click " + Sc + "Delete");
        Assert.Empty(S.ctScans);
        Assert.Equal("No scan selected", TextAt(Sc + "SelectedScan"));
        Assert.False(Find<Button>(Sc + "Delete").interactable);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T3_ScansRunIntoSlicesAndPage()
    {
        Play();
        Run("click " + Tp + "250mmGroup/1000mm");
        // A 1000 mm topogram runs longer, so the wait grows to 5.2 seconds.
        Topogram(5.2f);
        Box(0.1f, 0.0f, 0.9f, 1.0f);
        Box(0.1f, 0.2f, 0.9f, 0.6f);
        // The three interval steps apply to the second box, which is the one selected after it was
        // drawn.
        Run("click " + Sc + "Interval/Up", "click " + Sc + "Interval/Up", "click " + Sc + "Interval/Up");
        Scan(8);
        Assert.Equal(2, M.outSlices.Count);
        Assert.Equal(512 * 0.8f, Find<RectTransform>(V + "Fov").sizeDelta.x, 2);
        for (int i = 0; i < 2; i++)
        {
            ctSettings.ctScan scan = S.ctScans[i];
            // images over the covered share of the 1700 slices of 1 mm, at the interval; at most the slices there
            Assert.Equal(Mathf.RoundToInt(Mathf.Abs(scan.sliceEnd - scan.sliceStart) * 1700 / M.sliceIntervals[scan.sliceInterval]), scan.maxImages);
            // The number of whole slices between the rounded ends caps how many output slices the
            // scan can hold.
            int range = Mathf.Abs(Mathf.RoundToInt(1700 * scan.sliceEnd) - Mathf.RoundToInt(1700 * scan.sliceStart));
            Assert.Equal(Mathf.Min(scan.maxImages, range), M.outSlices[i].Count);
        }
        Run("click " + V + "NextSlice", "click " + V + "NextSlice", "click " + V + "PrevSlice");
        Assert.Equal("2", TextAt(V + "SliceNumber"));
        // The slider is zero-based while the display is one-based, so value 5 shows slice 6.
        Run("set " + V + "SliceSlider 5");
        Assert.Equal("6", TextAt(V + "SliceNumber"));
        Run("click " + V + "NextScan", "click " + V + "NextScan");
        Assert.Equal("2", TextAt(V + "ScanNumber"));
        // Changing scan resets the slice to the first one, and the slider range becomes that
        // scan's slice count minus one.
        Assert.Equal("1", TextAt(V + "SliceNumber"));
        Assert.Equal(M.outSlices[1].Count - 1, M.sliceSlider.maxValue);

        // a stopped scan ends: panel gone, no slices, the table stays where it stopped
        Run("click " + Sc + "TakeScan", "wait 0.3");
        Assert.True(M.scanningPanel.activeSelf);
        Run("click " + G + "Scanning/Stop");
        Assert.False(M.scanningPanel.activeSelf);
        // The position is recorded just after Stop, so the two-second wait would show any further
        // table motion.
        float z = M.tableZ.transform.localPosition.z;
        Run("wait 2");
        Assert.False(M.scanTaken);
        Assert.Equal(z, M.tableZ.transform.localPosition.z);

        // a loaded set of 100 slices placed on 1% of the body inside the first scan: the scan's 17 images there are its slices
        Import(100, 8);
        Run("wait 1.5");
        // at is one minus the midpoint of the first scan's slice range.
        float at = 1 - (S.ctScans[0].sliceStart + S.ctScans[0].sliceEnd) / 2;
        // The Data sliders are driven as a track 400 units tall ending at y 900, so y = 900 - 400
        // * fraction. The end is placed 0.01 past the start.
        Run(System.FormattableString.Invariant($"mouse 200 {900 - 400 * at}"), "click " + D + "Patient/StartSlider",
            System.FormattableString.Invariant($"mouse 200 {900 - 400 * (at + 0.01f)}"), "click " + D + "Patient/EndSlider");
        Scan(8);
        // 1% of 1700 slices is 17 images; 16 is also accepted to allow for rounding at the ends.
        Assert.InRange(M.outSlices[0].Count(M.loadedSet.sliceTextures.Contains), 16, 17);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T8_ContrastInjector()
    {
        Play(0);
        Transform canister = Host.Find("Room/Injector/Canister").transform;
        string ij = "Room/InjectorController/Model/";
        // Key 4 selects machine part 3 (see T9) before the contrast is loaded.
        Run("key 4", "wait 0.05", "click " + Inj + "LoadContrast");
        Assert.True(S.doseLoaded);
        Assert.Equal("Unload Contrast", TextAt(Inj + "LoadContrast/Text"));
        Vector3 low = canister.localPosition;
        Run("click " + ij + "DoseUp", "hold " + ij + "DoseUp 2.5");
        Assert.Equal("31", TextAt(Inj + "Dose"));
        // The dose is set just under the top, and the two clicks that follow show it stops at 200.
        S.dose = 199;
        Run("click " + ij + "DoseUp", "click " + ij + "DoseUp", "click " + ij + "RateUp");
        Assert.Equal(200f, S.dose);
        Assert.Equal("1.1", TextAt(Inj + "Rate"));
        // The canister is checked to have risen above its position when the contrast was first
        // loaded.
        Assert.True(canister.localPosition.y > low.y + 0.05f);
        Run("hold " + ij + "RateDown 1.5");
        // A 1.5 s hold on RateDown ends at 1, the lowest rate this test reaches.
        Assert.Equal(1f, S.doseRate);

        Run("click " + ij + "Start", "wait 2.05");
        Assert.Equal("00:02", TextAt(Inj + "Duration"));
        // After 2 seconds at rate 1, 2 of the 200 units are gone, leaving 198.
        Assert.Equal("198", TextAt(Inj + "Remaining"));
        Run("click " + ij + "Stop");
        Assert.Equal("00:00", TextAt(Inj + "Duration"));
        Run("click " + Inj + "LoadContrast");
        Assert.Equal("Load Contrast", TextAt(Inj + "LoadContrast/Text"));
        // Unloading also hides the canister's mesh.
        Assert.False(canister.GetComponent<MeshRenderer>().enabled);

        // in edit mode, single clicks after the panel has stood idle for a while still step each value once
        Play();
        // The 0.6 s waits let the panel sit idle before each single click.
        Run("key 4", "wait 0.6", "click " + ij + "DoseUp", "wait 0.6", "click " + ij + "RateUp", "wait 0.6", "click " + Inj + "TimeUp");
        Assert.Equal(new[] { "21", "1.1", "00:01" }, new[] { "Dose", "Rate", "CorrectTime" }.Select(n => TextAt(Inj + n)));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T10_DicomFolderConvertsToJpg()
    {
        Ship("dicom");
        string folder = Path.Combine(dataDir, "..", "scan");
        Directory.CreateDirectory(folder);
        WriteDicom(Path.Combine(folder, "slice1.dcm"), 8, 100);
        Open();
        dcmToJpg converter = Object.FindObjectOfType<dcmToJpg>();
        // Clearing first removes files left in the temp folder so they cannot break the
        // single-file assertion.
        converter.clearDcmTemp();
        converter.convertDcm(Path.Combine(folder, "slice1.dcm"));
        Assert.Equal(new[] { "slice1.jpg" }, Directory.GetFiles(converter.tempFolder).Select(Path.GetFileName));
        // WWW loads the JPEG back, and its width must equal the 8-pixel DICOM source.
        Assert.Equal(8, new WWW(Path.Combine(converter.tempFolder, "slice1.jpg")).texture.width);
        converter.clearDcmTemp();
        Assert.Empty(Directory.GetFiles(converter.tempFolder));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T4_MatchingScanScoresHigher()
    {
        // The standard is saved with the arm turned out, and the same turn is repeated here so the
        // first scan matches it fully.
        SaveStandard(true);
        PickStandard();
        TurnArm("Lateral");
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        Run("click " + Sc + "KVp/Up", "set " + Sc + "Instructions 1");
        Scan();
        string score = "Canvas/ScoreDisplay/ScorePanel/Score";
        Assert.Equal("100", TextAt(score));
        // An extra kVp step and an mA step move the settings off the standard, and the score drops
        // from 100 to 93.
        Run("click " + Sc + "KVp/Up", "click " + Sc + "mA/Up");
        Scan();
        Assert.Equal("93", TextAt(score));
        // the arm back in, 10 degrees off the standard's, costs 10 x its weight 0.4
        TurnArm("Medial");
        Scan();
        Assert.Equal("91", TextAt(score));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T5_ReferencePanelAndAdminReplay()
    {
        SaveStandard();
        PickStandard();
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        Run("click " + G + "ShowReference");
        string p = G + "Reference/";
        Assert.True(Host.Find(G + "Reference").activeSelf);
        Assert.False(Host.Find(G + "Viewer").activeSelf);
        Assert.NotNull(Host.Find(p + "Background/Image/ReferenceBox(Clone)"));
        // The picked run has no kVp step, so the standard's 100 is shown in red as a mismatch,
        // while the matching thickness is shown in green.
        Assert.Equal("KVp: 100", TextAt(p + "KVp"));
        Assert.Equal(Color.red, Find<Text>(p + "KVp").color);
        Assert.Equal("Slice Thickness: 0.5", TextAt(p + "SliceThickness"));
        Assert.Equal(Color.green, Find<Text>(p + "SliceThickness").color);
        Assert.Equal("Breathe in", TextAt(p + "Instructions"));
        Assert.Equal("Arms up", TextAt(p + "Comments"));
        // a click on the reference box, inside the panel, leaves it open; a click on the room closes it
        RectTransform box = Find<RectTransform>(p + "Background/Image/ReferenceBox(Clone)");
        // The centre of the box, half its size right and down from its position.
        Vector3 at = box.position + new Vector3(box.sizeDelta.x / 2, -box.sizeDelta.y / 2, 0);
        Run("wait 0.6", System.FormattableString.Invariant($"mouse {at.x} {at.y}"), "click " + p + "Background/Image/ReferenceBox(Clone)");
        Assert.True(Host.Find(G + "Reference").activeSelf);
        // The pointer is moved off the panel before the gantry click.
        Run("mouse 10 10", "click Room/Gantry");
        Assert.False(Host.Find(G + "Reference").activeSelf);

        // the standard edited in admin mode: replayed into the live settings, comments included
        Open();
        Run("click Canvas/MenuGui/Main/Tutorial", "click " + Pick);
        // editButton is called directly; the 0.7 s wait lets the replayed topogram and scan
        // finish.
        Find<adminPanel>("Canvas/MenuGui/Admin").editButton();
        Run("wait 0.7");
        Assert.Single(S.ctScans);
        // kvp holds a step index, so 1 is the one step up recorded by SaveStandard.
        Assert.Equal(1, S.ctScans[0].kvp);
        Assert.Equal("Arms up", S.ctScans[0].comments);
        Assert.True(M.topogramTaken && M.scanTaken);
        Assert.NotEmpty(M.outSlices[0]);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T6_SaveRefusedIncompleteThenLoadsBack()
    {
        Play();
        Run("click " + G + "AdminDropDown/SaveStandard");
        Assert.Equal("Please take a valid topogram and CT scan before saving", TextAt(Modal + "Message"));
        // The refused save writes no file.
        Assert.False(File.Exists(StandardFile));
        Run("click " + Modal + "OK");

        // with a loaded 512x512 data set: its slices are saved raw and come back as they were
        Import(2, 512);
        // The raw bytes are copied before saving so they can be compared after the reload.
        byte[] slice = M.loadedSet.sliceTextures[1].GetRawTextureData();
        // The dose is set on the settings directly and comes back as the standard's dose.
        S.dose = 80;
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        Run("click " + Sc + "mA/Up", "type " + Sc + "Comments Arms up");
        Scan();
        Run("click " + G + "AdminDropDown/SaveStandard");
        Assert.True(File.Exists(StandardFile));

        Open();
        // Reopening the room empties the loaded set; only loadStandard brings the slices back.
        Assert.Empty(M.loadedSet.sliceTextures);
        standardsManager.Instance().loadStandard();
        ctStandard standard = (ctStandard)technicalStandard.Instance;
        Assert.Equal(80f, standard.dose);
        // The single mA step up is stored as index 1.
        Assert.Equal(new[] { 1 }, standard.ma);
        Assert.Equal(new[] { "Arms up" }, standard.comments);
        Near(new Vector2(0.8f, 0.6f), standard.endPos[0]);
        Assert.Equal(2, M.loadedSet.sliceTextures.Count);
        Assert.Equal(512, M.loadedSet.sliceTextures[1].width);
        Assert.Equal(slice, M.loadedSet.sliceTextures[1].GetRawTextureData());
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T7_CustomDataSetImportMixRemove()
    {
        Play();
        string folder = Path.Combine(dataDir, "..", "png");
        Directory.CreateDirectory(folder);
        for (int i = 1; i <= 3; i++)
            File.Copy(Path.Combine(System.AppContext.BaseDirectory, "Resources", "ct data", "adult male", "default", "ax000" + i + ".png"), Path.Combine(folder, "p" + i + ".png"));
        Crosstales.FB.FileBrowser.Input = new StringReader(Path.Combine(folder, "p1.png") + "\n");
        Run("click " + D + "Load");
        // Several short waits let the progress text render while the import is still under way.
        for (int i = 0; i < 8; i++) Run("wait 0.02");
        Assert.Contains("Loading Image 1 / 3", screen.ToString());
        Assert.Equal(3, M.loadedSet.numSlices);
        // The last location remembered is the folder, not the picked file.
        Assert.Equal(Path.GetFullPath(folder), Path.GetFullPath(PlayerPrefs.GetString("lastCTlocation")));
        Assert.True(Host.Find(D + "Options").activeSelf);

        // a DICOM folder replaces it; the set's use, width and range change the topogram
        Import(2, 8);
        Assert.Equal(2, M.loadedSet.numSlices);
        Assert.Equal(8, M.loadedSet.sliceTextures[0].width);
        Topogram();
        byte[] mixed = M.topogramTexture.GetRawTextureData();
        Run("click " + D + "Options/UseInTopogram");
        Assert.False(M.loadedSet.useInTopo);
        Topogram();
        // Turning useInTopo off changes the topogram pixels, so the loaded set had been mixed into
        // them.
        Assert.NotEqual(mixed, M.topogramTexture.GetRawTextureData());
        Run("click " + D + "Options/UseInTopogram", "set " + D + "Options/Width 0.5");
        Assert.Equal("50%", TextAt(D + "Options/WidthText"));
        Topogram();
        byte[] narrow = M.topogramTexture.GetRawTextureData();
        Assert.NotEqual(mixed, narrow);
        // y 860 is 900 - 400 * 0.1, which sets the end to 0.1.
        Run("mouse 200 860", "click " + D + "Patient/EndSlider");
        Assert.Equal(0.1f, M.loadedSet.endPos, 3);
        Topogram();
        Assert.NotEqual(narrow, M.topogramTexture.GetRawTextureData());

        Run("click " + D + "Remove");
        Assert.Equal("Are you sure you wish to remove any custom loaded CT data?", TextAt(Modal + "Message"));
        Run("click " + Modal + "No");
        // Answering No keeps the loaded slices.
        Assert.Equal(2, M.loadedSet.sliceTextures.Count);
        Run("click " + D + "Remove", "click " + Modal + "Yes");
        Assert.Empty(M.loadedSet.sliceTextures);
        Assert.False(Host.Find(D + "Options").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T9_HotkeysBedAwayHeadRestMenu()
    {
        Open();
        Assert.True(menuManager.menuOn);
        machineGeneral machine = Object.FindObjectOfType<machineGeneral>();
        // Key "2" comes last, so part 0 is left selected as Play expects.
        foreach ((string key, int part) in new[] { ("1", 1), ("3", 2), ("4", 3), ("5", 4), ("2", 0) })
        {
            Run("key " + key);
            Assert.Equal(part, machine.selectedPart);
        }
        Renderer rest = Find<Renderer>("Room/Table/TableTop/HeadRest");
        // Ctrl+2 switches to the gantry camera and makes the head rest transparent; ctrl+6
        // switches back to the main camera and the opaque head rest.
        Run("key ctrl+2", "wait 0.05");
        Assert.Equal("GantryCamera", Camera.main.name);
        Assert.Equal("HeadRestTransparent", rest.sharedMaterial.name);
        Run("key ctrl+6", "wait 0.05");
        Assert.Equal("Camera", Camera.main.name);
        Assert.Equal("HeadRestOpaque", rest.sharedMaterial.name);
        Run("key ctrl+7");
        Assert.NotNull(Object.FindObjectOfType<skeleton>());

        Transform top = Host.Find("Room/Table/TableTop").transform, table = top.parent;
        // Holding BedAway for 1.5 s brings the table top to z 0.2 and lowers the table below y
        // 0.8.
        Run("hold Room/TableController/Model/BedAway 1.5");
        Assert.Equal(0.2f, top.localPosition.z, 3);
        Assert.True(table.localPosition.y < 0.8f);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
