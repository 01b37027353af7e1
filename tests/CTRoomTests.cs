using System.IO;
using System.Linq;
using System.Text;
using Quavoro.CT;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CTRoomTests : EngineTest
{
    const string G = "Canvas/GameGui/", Modal = "Canvas/ModalPanel/Panel/";
    readonly StringWriter screen = new StringWriter();

    public CTRoomTests()
    {
        Scenes.Register();
        modes.mode = 0;
        standardsManager.goldBool = false;
    }

    static ctSettingsManager M => ctSettingsManager.Instance();
    static ctSettings S => ctSettings.Instance();
    static T Find<T>(string path) where T : Component { return Host.Find(path).GetComponent<T>(); }
    static string TextAt(string path) { return Find<Text>(path).text; }
    static void Near(Vector2 expected, Vector2 actual) { Assert.True(Mathf.Abs(expected.x - actual.x) + Mathf.Abs(expected.y - actual.y) < 1e-3f, expected.x + "," + expected.y + " != " + actual.x + "," + actual.y); }
    void Run(params string[] commands) { foreach (string c in commands) Host.Execute(c, screen); }

    // the start menu, then the CT room directly (behind the licence check)
    void Open()
    {
        Ship("Standards");
        SceneManager.LoadScene(0);
        Frames(1);
        SceneManager.LoadScene(2);
        Frames(2);
    }

    // the tutorial started, then the given mode; the patient in, the table moved in by 0.4
    void Play(int mode = 2)
    {
        Open();
        Run("click Canvas/MenuGui/Main/Tutorial", "click Canvas/MenuGui/Tutorial/Start");
        modes.mode = mode;
        patientControl.Instance().loadInitialPosition(0);
        Run("key 2", "wait 0.05", "hold Room/TableController/Model/In 1");
    }

    void Topogram(float seconds = 1.5f)
    {
        Run("click " + G + "Topogram/TakeTopogram", "wait " + seconds);
        Assert.True(M.topogramTaken);
    }

    // the screen point at fractions of the topogram's size (as scaled by the UI scale)
    static Vector3 OnTopogram(float x, float y)
    {
        RectTransform image = Find<RectTransform>(G + "Topogram/Background/Image");
        Vector2 size = Quavoro.Rendering.DPIScaleUI.Instance.ScaledSizeDelta(image.sizeDelta);
        return image.position + new Vector3(x * size.x, -y * size.y, 0);
    }

    // draws a scan box on the topogram between two points given as fractions of its size
    void Box(float x0, float y0, float x1, float y1)
    {
        Input.mousePosition = OnTopogram(x0, y0);
        M.clickDragStart();
        Frames(1);
        Input.mousePosition = OnTopogram(x1, y1);
        Frames(1);
        M.clickDragEnd();
        Frames(1);
    }

    void Scan(float seconds = 2)
    {
        Run("click " + G + "Scan/TakeScan", "wait " + seconds);
        Assert.True(M.scanTaken);
    }

    string StandardFile => Path.Combine(dataDir, "..", "Standards", "ct", "Head", "Routine", "Brain.dat");

    // in admin mode: a topogram, one scan with kVp up one step and comments, saved as Head/Routine/Brain
    void SaveStandard()
    {
        Play();
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        Run("click " + G + "Scan/KVp/Up", "set " + G + "Scan/Instructions 1", "type " + G + "Scan/Comments Arms up");
        Scan();
        standardsManager.standardFile = StandardFile;
        Run("click " + G + "AdminDropDown/SaveStandard");
        Assert.True(File.Exists(StandardFile));
    }

    // the room anew, the standard picked in the browser, the tutorial started with the patient in
    void PickStandard()
    {
        Open();
        string list = "Canvas/MenuGui/StandardsPanel/List3/Content/ListButton(Clone)";
        Run("click Canvas/MenuGui/Main/Tutorial", "click " + list, "click Canvas/MenuGui/Tutorial/Start");
        Assert.True(M.ctGoldSelector.valid);
        patientControl.Instance().loadInitialPosition(0);
        Run("key 2", "wait 0.05", "hold Room/TableController/Model/In 1");
    }

    // an uncompressed 8-bit monochrome DICOM Part 10 file (explicit VR little endian)
    static void WriteDicom(string file, int size, byte value)
    {
        using BinaryWriter w = new BinaryWriter(File.Create(file));
        void El(ushort g, ushort e, string vr, byte[] v)
        {
            w.Write(g); w.Write(e); w.Write(Encoding.ASCII.GetBytes(vr));
            if (vr == "OB") { w.Write((ushort)0); w.Write(v.Length); } else w.Write((ushort)v.Length);
            w.Write(v);
        }
        byte[] Us(int v) { return System.BitConverter.GetBytes((ushort)v); }
        w.Write(new byte[128]); w.Write(Encoding.ASCII.GetBytes("DICM"));
        El(2, 0x10, "UI", Encoding.ASCII.GetBytes("1.2.840.10008.1.2.1\0"));
        El(0x28, 2, "US", Us(1)); El(0x28, 4, "CS", Encoding.ASCII.GetBytes("MONOCHROME2 "));
        El(0x28, 0x10, "US", Us(size)); El(0x28, 0x11, "US", Us(size));
        El(0x28, 0x100, "US", Us(8)); El(0x28, 0x101, "US", Us(8)); El(0x28, 0x102, "US", Us(7)); El(0x28, 0x103, "US", Us(0));
        El(0x7FE0, 0x10, "OB", Enumerable.Range(0, size * size).Select(i => (byte)(i % size == 0 ? 255 : value)).ToArray());
    }

    // a folder of DICOM files, picked in the load dialog; waits for the import to end
    string Import(int files, int size)
    {
        string folder = Path.Combine(dataDir, "..", "data" + size);
        Directory.CreateDirectory(folder);
        for (int i = 0; i < files; i++) WriteDicom(Path.Combine(folder, "im" + i + ".dcm"), size, (byte)(100 + i));
        Crosstales.FB.FileBrowser.Input = new StringReader(Path.Combine(folder, "im0.dcm") + "\n");
        Run("click " + G + "Data/Load", "wait 0.5");
        return folder;
    }

    [Fact]
    public void T1_TopogramMovesTheTableAndStopsEarly()
    {
        Play(0);
        Run("click " + G + "Topogram/TakeTopogram");
        Assert.Equal("Please select a valid protocol", TextAt(Modal + "Message"));
        Run("click " + Modal + "OK");
        modes.mode = 2;
        Transform table = Host.Find("Room/Table/TableTop").transform;
        float start = table.localPosition.z;
        Run("click " + G + "Topogram/250mmGroup/500mm", "click " + G + "Topogram/APGroup/Lat", "click " + G + "Topogram/TakeTopogram", "wait 0.5");
        Assert.Equal(start - 0.2f, table.localPosition.z, 1);
        Run("wait 2.5");
        Assert.True(M.topogramTaken);
        Assert.Equal(start, table.localPosition.z, 3);
        Assert.True(S.topoLat);
        Assert.Equal(256, M.topogramTexture.width);
        float full = Mathf.Abs(S.topoSliceEnd - S.topoSliceStart);
        Assert.Equal(0.5f / 1.7f, full, 2);

        // table out, stopped after a second: the topogram covers what was passed
        Run("click " + G + "Topogram/TableInGroup/TableOut", "click " + G + "Topogram/TakeTopogram", "wait 0.5");
        Assert.True(table.localPosition.z > start + 0.15f);
        Run("click " + G + "Topogram/Stop", "wait 1");
        Assert.True(M.topogramTaken);
        Assert.Equal(start, table.localPosition.z, 3);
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
        Assert.Equal("Scan Number 1", TextAt(G + "Scan/SelectedScan"));

        // the end corner dragged to the pointer, then each setting within its limits
        string box = G + "Topogram/Background/Image/ScanBox(Clone)";
        Vector3 to = OnTopogram(0.9f, 0.7f);
        Run("mouse " + to.x + " " + to.y, "click " + box + "/Corner2");
        Near(new Vector2(0.9f, 0.7f), S.ctScans[0].endPos);
        Run("click " + G + "Scan/Thickness/Up", "click " + G + "Scan/Thickness/Up", "click " + G + "Scan/Interval/Up");
        for (int i = 0; i < 5; i++) Run("click " + G + "Scan/KVp/Up", "click " + G + "Scan/mA/Down");
        Assert.Equal(new[] { "2", "1", "140", "50" }, new[] { "Thickness", "Interval", "KVp", "mA" }.Select(n => TextAt(G + "Scan/" + n + "/Value")));
        Run("click " + G + "Scan/DoseMod", "click " + G + "Scan/Reverse", "click " + G + "Scan/ScanInGroup/ScanOut", "set " + G + "Scan/Instructions 2", "type " + G + "Scan/Comments Arms up");
        ctSettings.ctScan first = S.ctScans[0];
        Assert.True(first.doseMod && first.reverseImages && first.tableOut);
        Assert.Equal(2, first.instructions);
        Assert.Equal("Arms up", first.comments);

        // a second box is selected; selecting the first again shows its settings
        Box(0.1f, 0.7f, 0.5f, 0.9f);
        Assert.Equal(1, M.selectedScan);
        Assert.False(Find<Toggle>(G + "Scan/DoseMod").isOn);
        Run("click " + box);
        Assert.Equal(0, M.selectedScan);
        Assert.True(Find<Toggle>(G + "Scan/DoseMod").isOn);
        Assert.Equal("Arms up", Find<InputField>(G + "Scan/Comments").text);
        Run("click " + G + "Scan/Delete");
        Assert.Single(S.ctScans);
        Assert.Equal(0.5f, S.ctScans[0].endPos.x, 3);
        Run("click " + G + "Scan/Delete");
        Assert.Empty(S.ctScans);
        Assert.Equal("No scan selected", TextAt(G + "Scan/SelectedScan"));
        Assert.False(Find<Button>(G + "Scan/Delete").interactable);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T3_ScansRunIntoSlicesAndPage()
    {
        Play();
        Run("click " + G + "Topogram/250mmGroup/1000mm");
        Topogram(5.2f);
        Box(0.1f, 0.0f, 0.9f, 1.0f);
        Box(0.1f, 0.2f, 0.9f, 0.6f);
        Run("click " + G + "Scan/Interval/Up", "click " + G + "Scan/Interval/Up", "click " + G + "Scan/Interval/Up");
        Scan(8);
        Assert.Equal(2, M.outSlices.Count);
        for (int i = 0; i < 2; i++)
        {
            ctSettings.ctScan scan = S.ctScans[i];
            // images over the covered share of the 16 slices of 1 mm, at the interval; at most the slices there
            Assert.Equal(Mathf.RoundToInt(Mathf.Abs(scan.sliceEnd - scan.sliceStart) * 16 / M.sliceIntervals[scan.sliceInterval]), scan.maxImages);
            int range = Mathf.Abs(Mathf.RoundToInt(16 * scan.sliceEnd) - Mathf.RoundToInt(16 * scan.sliceStart));
            Assert.Equal(Mathf.Min(scan.maxImages, range), M.outSlices[i].Count);
        }
        Run("click " + G + "Viewer/NextSlice", "click " + G + "Viewer/NextSlice", "click " + G + "Viewer/PrevSlice");
        Assert.Equal("2", TextAt(G + "Viewer/SliceNumber"));
        Run("set " + G + "Viewer/SliceSlider 5");
        Assert.Equal("6", TextAt(G + "Viewer/SliceNumber"));
        Run("click " + G + "Viewer/NextScan", "click " + G + "Viewer/NextScan");
        Assert.Equal("2", TextAt(G + "Viewer/ScanNumber"));
        Assert.Equal("1", TextAt(G + "Viewer/SliceNumber"));
        Assert.Equal(0, M.sliceSlider.maxValue);

        // a stopped scan ends: panel gone, no slices, the table stays where it stopped
        Run("click " + G + "Scan/TakeScan", "wait 0.3");
        Assert.True(M.scanningPanel.activeSelf);
        Run("click " + G + "Scanning/Stop");
        Assert.False(M.scanningPanel.activeSelf);
        float z = M.tableZ.transform.localPosition.z;
        Run("wait 2");
        Assert.False(M.scanTaken);
        Assert.Equal(z, M.tableZ.transform.localPosition.z);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T8_ContrastInjector()
    {
        Play(0);
        Transform canister = Host.Find("Room/Injector/Canister").transform;
        string injector = "Room/InjectorController/Model/";
        Run("key 4", "wait 0.05", "click " + G + "Injector/LoadContrast");
        Assert.True(S.doseLoaded);
        Assert.Equal("Unload Contrast", TextAt(G + "Injector/LoadContrast/Text"));
        Vector3 low = canister.localPosition;
        Run("click " + injector + "DoseUp", "hold " + injector + "DoseUp 2.5");
        Assert.Equal("31", TextAt(G + "Injector/Dose"));
        S.dose = 199;
        Run("click " + injector + "DoseUp", "click " + injector + "DoseUp", "click " + injector + "RateUp");
        Assert.Equal(200f, S.dose);
        Assert.Equal("1.1", TextAt(G + "Injector/Rate"));
        Assert.True(canister.localPosition.y > low.y + 0.05f);
        Run("hold " + injector + "RateDown 1.5");
        Assert.Equal(1f, S.doseRate);

        Run("click " + injector + "Start", "wait 2.05");
        Assert.Equal("00:02", TextAt(G + "Injector/Duration"));
        Assert.Equal("198", TextAt(G + "Injector/Remaining"));
        Run("click " + injector + "Stop");
        Assert.Equal("00:00", TextAt(G + "Injector/Duration"));
        Run("click " + G + "Injector/LoadContrast");
        Assert.Equal("Load Contrast", TextAt(G + "Injector/LoadContrast/Text"));
        Assert.False(canister.GetComponent<MeshRenderer>().enabled);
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
        converter.clearDcmTemp();
        converter.convertDcm(Path.Combine(folder, "slice1.dcm"));
        Assert.Equal(new[] { "slice1.jpg" }, Directory.GetFiles(converter.tempFolder).Select(Path.GetFileName));
        Assert.Equal(8, new WWW(Path.Combine(converter.tempFolder, "slice1.jpg")).texture.width);
        converter.clearDcmTemp();
        Assert.Empty(Directory.GetFiles(converter.tempFolder));
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T4_MatchingScanScoresHigher()
    {
        SaveStandard();
        PickStandard();
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        Run("click " + G + "Scan/KVp/Up", "set " + G + "Scan/Instructions 1");
        Scan();
        string score = "Canvas/ScoreDisplay/ScorePanel/Score";
        Assert.Equal("100", TextAt(score));
        Run("click " + G + "Scan/KVp/Up", "click " + G + "Scan/mA/Up");
        Scan();
        Assert.Equal("93", TextAt(score));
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
        Assert.Equal("KVp: 100", TextAt(p + "KVp"));
        Assert.Equal(Color.red, Find<Text>(p + "KVp").color);
        Assert.Equal("Slice Thickness: 0.5", TextAt(p + "SliceThickness"));
        Assert.Equal(Color.green, Find<Text>(p + "SliceThickness").color);
        Assert.Equal("Breathe in", TextAt(p + "Instructions"));
        Assert.Equal("Arms up", TextAt(p + "Comments"));
        Run("wait 0.6", "mouse 10 10", "click Room/Gantry");
        Assert.False(Host.Find(G + "Reference").activeSelf);

        // the standard edited in admin mode: replayed into the live settings, comments included
        Open();
        Run("click Canvas/MenuGui/Main/Tutorial", "click Canvas/MenuGui/StandardsPanel/List3/Content/ListButton(Clone)");
        Find<adminPanel>("Canvas/MenuGui/Admin").editButton();
        Run("wait 0.7");
        Assert.Single(S.ctScans);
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
        standardsManager.standardFile = StandardFile;
        Run("click " + G + "AdminDropDown/SaveStandard");
        Assert.Equal("Please take a valid topogram and CT scan before saving", TextAt(Modal + "Message"));
        Assert.False(File.Exists(StandardFile));
        Run("click " + Modal + "OK");

        // with a loaded 512x512 data set: its slices are saved raw and come back as they were
        Import(2, 512);
        byte[] slice = M.loadedSet.sliceTextures[1].GetRawTextureData();
        S.dose = 80;
        Topogram();
        Box(0.2f, 0.1f, 0.8f, 0.6f);
        Run("click " + G + "Scan/mA/Up", "type " + G + "Scan/Comments Arms up");
        Scan();
        Run("click " + G + "AdminDropDown/SaveStandard");
        Assert.True(File.Exists(StandardFile));

        Open();
        Assert.Empty(M.loadedSet.sliceTextures);
        standardsManager.Instance().loadStandard();
        ctStandard standard = (ctStandard)technicalStandard.Instance;
        Assert.Equal(80f, standard.dose);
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
        Run("click " + G + "Data/Load");
        for (int i = 0; i < 8; i++) Run("wait 0.02");
        Assert.Contains("Loading Image 1 / 3", screen.ToString());
        Assert.Equal(3, M.loadedSet.numSlices);
        Assert.Equal(Path.GetFullPath(folder), Path.GetFullPath(PlayerPrefs.GetString("lastCTlocation")));
        Assert.True(Host.Find(G + "Data/Options").activeSelf);

        // a DICOM folder replaces it; the set's use, width and range change the topogram
        Import(2, 8);
        Assert.Equal(2, M.loadedSet.numSlices);
        Assert.Equal(8, M.loadedSet.sliceTextures[0].width);
        Topogram();
        byte[] mixed = M.topogramTexture.GetRawTextureData();
        Run("click " + G + "Data/Options/UseInTopogram");
        Assert.False(M.loadedSet.useInTopo);
        Topogram();
        Assert.NotEqual(mixed, M.topogramTexture.GetRawTextureData());
        Run("click " + G + "Data/Options/UseInTopogram", "set " + G + "Data/Options/Width 0.5");
        Assert.Equal("50%", TextAt(G + "Data/Options/WidthText"));
        Topogram();
        byte[] narrow = M.topogramTexture.GetRawTextureData();
        Assert.NotEqual(mixed, narrow);
        Run("mouse 200 860", "click " + G + "Data/Patient/EndSlider");
        Assert.Equal(0.1f, M.loadedSet.endPos, 3);
        Topogram();
        Assert.NotEqual(narrow, M.topogramTexture.GetRawTextureData());

        Run("click " + G + "Data/Remove");
        Assert.Equal("Are you sure you wish to remove any custom loaded CT data?", TextAt(Modal + "Message"));
        Run("click " + Modal + "No");
        Assert.Equal(2, M.loadedSet.sliceTextures.Count);
        Run("click " + G + "Data/Remove", "click " + Modal + "Yes");
        Assert.Empty(M.loadedSet.sliceTextures);
        Assert.False(Host.Find(G + "Data/Options").activeSelf);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T9_HotkeysBedAwayHeadRestMenu()
    {
        Open();
        Assert.True(menuManager.menuOn);
        Assert.True(Host.Find("Canvas/MenuGui").activeSelf);
        machineGeneral machine = Object.FindObjectOfType<machineGeneral>();
        foreach ((string key, int part) in new[] { ("1", 1), ("3", 2), ("4", 3), ("5", 4), ("2", 0) })
        {
            Run("key " + key);
            Assert.Equal(part, machine.selectedPart);
        }
        Renderer rest = Find<Renderer>("Room/Table/TableTop/HeadRest");
        Run("key ctrl+2", "wait 0.05");
        Assert.Equal("GantryCamera", Camera.main.name);
        Assert.Equal("HeadRestTransparent", rest.sharedMaterial.name);
        Run("key ctrl+1", "wait 0.05");
        Assert.Equal("HeadRestOpaque", rest.sharedMaterial.name);
        Run("key ctrl+7");
        Assert.NotNull(Object.FindObjectOfType<skeleton>());

        Transform top = Host.Find("Room/Table/TableTop").transform, table = top.parent;
        Run("hold Room/TableController/Model/BedAway 1.5");
        Assert.Equal(0.2f, top.localPosition.z, 3);
        Assert.True(table.localPosition.y < 0.8f);
        Assert.Equal(0, EngineHost.ErrorCount);
    }
}
