using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CTRoomTests : EngineTest
{
    readonly StringWriter screen = new StringWriter();

    public CTRoomTests()
    {
        Scenes.Register();
    }

    // the start menu, then the CT room directly (behind the licence check)
    void Open()
    {
        SceneManager.LoadScene(0);
        Frames(1);
        SceneManager.LoadScene(2);
        Frames(2);
    }

    static T Find<T>(string path) where T : Component { return Host.Find(path).GetComponent<T>(); }
    static string TextAt(string path) { return Find<Text>(path).text; }
    void Run(params string[] commands) { foreach (string c in commands) Host.Execute(c, screen); }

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

    [Fact]
    public void T8_ContrastInjector()
    {
        Open();
        ctSettings s = ctSettings.Instance();
        Transform canister = Host.Find("Room/Injector/Canister").transform;
        Object.FindObjectOfType<machineGeneral>().selectedPart = 3;
        Run("click CT UI/Injector/LoadContrast");
        Assert.True(s.doseLoaded);
        Assert.Equal("Unload Contrast", TextAt("CT UI/Injector/LoadContrast/Text"));
        Vector3 low = canister.localPosition;
        Run("click Room/InjectorController/Model/DoseUp", "hold Room/InjectorController/Model/DoseUp 2.5");
        Assert.InRange(s.dose, 30f, 32f);
        Assert.Equal("31", TextAt("CT UI/Injector/Dose"));
        s.dose = 199;
        Run("click Room/InjectorController/Model/DoseUp", "click Room/InjectorController/Model/DoseUp", "click Room/InjectorController/Model/RateUp");
        Assert.Equal(200f, s.dose);
        Assert.Equal("1.1", TextAt("CT UI/Injector/Rate"));
        Assert.True(canister.localPosition.y > low.y + 0.05f);
        Run("hold Room/InjectorController/Model/RateDown 1.5");
        Assert.Equal(1f, s.doseRate);

        Run("click Room/InjectorController/Model/Start", "wait 2.05");
        Assert.Equal("00:02", TextAt("CT UI/Injector/Duration"));
        Assert.Equal("198", TextAt("CT UI/Injector/Remaining"));
        Run("click Room/InjectorController/Model/Stop");
        Assert.Equal("00:00", TextAt("CT UI/Injector/Duration"));
        Run("click CT UI/Injector/LoadContrast");
        Assert.Equal("Load Contrast", TextAt("CT UI/Injector/LoadContrast/Text"));
        Assert.False(canister.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0, EngineHost.ErrorCount);
    }

    [Fact]
    public void T10_DicomFolderConvertsToJpg()
    {
        string dicom = Path.Combine(dataDir, "..", "dicom");
        Directory.CreateDirectory(dicom);
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "dicom", "ImageConvert.bat"), Path.Combine(dicom, "ImageConvert.bat"));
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
}
