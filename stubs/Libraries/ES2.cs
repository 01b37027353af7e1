// Stand-in for Easy Save 2 (ES2, ES2Data): tags kept in a small binary file of its own format.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// File: int32 tag count; per tag: name (length-prefixed string), int32 payload length, payload.
// Payload: type code byte (0x80 set for arrays), int32 element count, the elements.
public static class ES2
{
    /// <summary>
    /// Only these nine types can be stored here, while Easy Save 2 also saves types such as Color,
    /// lists and dictionaries. Files use this stub's own layout, so files written by Easy Save 2
    /// cannot be read.
    /// </summary>
    static readonly Type[] Types = { typeof(float), typeof(int), typeof(bool), typeof(string), typeof(byte), typeof(Vector2), typeof(Vector3), typeof(Vector4), typeof(Quaternion) };

    public static void Save<T>(T value, string path) => Put(path, Encode(new T[] { value }, false));
    public static void Save<T>(T[] value, string path) => Put(path, Encode(value ?? new T[0], true));
    public static T Load<T>(string path) => LoadAll(Split(path, out string tag)).Load<T>(tag);
    public static T[] LoadArray<T>(string path) => LoadAll(Split(path, out string tag)).LoadArray<T>(tag);
    public static ES2Data LoadAll(string path) => new ES2Data(File.ReadAllBytes(path));

    public static bool Exists(string path)
    {
        string file = Split(path, out string tag);
        // With no tag in the path, TagExists(null) throws. Easy Save 2 instead reports whether the
        // file exists.
        return File.Exists(file) && LoadAll(file).TagExists(tag);
    }

    public static void Delete(string path)
    {
        string file = Split(path, out string tag);
        if (!File.Exists(file)) return;
        ES2Data data = LoadAll(file);
        // With no tag in the path, this stub never deletes the file. Easy Save 2's Delete removes
        // the whole file in that case.
        if (data.Tags.Remove(tag)) File.WriteAllBytes(file, data.ToBytes());
    }

    static string Split(string path, out string tag)
    {
        int q = path.IndexOf('?');
        tag = null;
        if (q < 0) return path;
        tag = path.Substring(q + 1);
        if (tag.StartsWith("tag=")) tag = tag.Substring(4);
        return path.Substring(0, q);
    }

    static void Put(string path, byte[] payload)
    {
        string file = Split(path, out string tag);
        ES2Data data = File.Exists(file) ? LoadAll(file) : new ES2Data(null);
        data.Tags[tag] = payload;
        string dir = Path.GetDirectoryName(Path.GetFullPath(file));
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(file, data.ToBytes());
    }

    internal static byte Code(Type t, bool array)
    {
        int code = Array.IndexOf(Types, t);
        if (code < 0) throw new NotSupportedException("ES2: cannot save type " + t);
        return (byte)(code | (array ? 0x80 : 0));
    }

    static byte[] Encode<T>(T[] values, bool array)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(Code(typeof(T), array));
        w.Write(values.Length);
        if (values is byte[] bytes) w.Write(bytes);
        else foreach (object v in values) Write(w, v);
        return ms.ToArray();
    }

    static void Write(BinaryWriter w, object v)
    {
        switch (v)
        {
            case float f: w.Write(f); break;
            case int i: w.Write(i); break;
            case bool b: w.Write(b); break;
            case byte b: w.Write(b); break;
            case Vector2 a: w.Write(a.x); w.Write(a.y); break;
            case Vector3 a: w.Write(a.x); w.Write(a.y); w.Write(a.z); break;
            case Vector4 a: w.Write(a.x); w.Write(a.y); w.Write(a.z); w.Write(a.w); break;
            case Quaternion a: w.Write(a.x); w.Write(a.y); w.Write(a.z); w.Write(a.w); break;
            default: w.Write((string)v ?? ""); break;
        }
    }

    internal static object Read(BinaryReader r, int code) => code switch
    {
        0 => r.ReadSingle(),
        1 => r.ReadInt32(),
        2 => r.ReadBoolean(),
        3 => r.ReadString(),
        5 => new Vector2(r.ReadSingle(), r.ReadSingle()),
        6 => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()),
        7 => new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()),
        8 => new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()),
        _ => r.ReadByte(),
    };
}

public class ES2Data
{
    internal readonly Dictionary<string, byte[]> Tags = new Dictionary<string, byte[]>();

    internal ES2Data(byte[] file)
    {
        if (file == null) return;
        var r = new BinaryReader(new MemoryStream(file));
        for (int n = r.ReadInt32(); n > 0; n--)
        {
            string name = r.ReadString();
            Tags[name] = r.ReadBytes(r.ReadInt32());
        }
    }

    internal byte[] ToBytes()
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(Tags.Count);
        foreach (var t in Tags) { w.Write(t.Key); w.Write(t.Value.Length); w.Write(t.Value); }
        return ms.ToArray();
    }

    public bool TagExists(string tag) => Tags.ContainsKey(tag);
    public T Load<T>(string tag) => Decode<T>(tag, false)[0];
    public T[] LoadArray<T>(string tag) => Decode<T>(tag, true);

    T[] Decode<T>(string tag, bool array)
    {
        if (!Tags.TryGetValue(tag, out byte[] p)) throw new KeyNotFoundException("ES2: tag '" + tag + "' not found");
        if (p[0] != ES2.Code(typeof(T), array)) throw new InvalidCastException("ES2: tag '" + tag + "' does not hold " + typeof(T).Name + (array ? "[]" : ""));
        var r = new BinaryReader(new MemoryStream(p, 1, p.Length - 1));
        int n = r.ReadInt32();
        if (typeof(T) == typeof(byte)) return (T[])(object)r.ReadBytes(n);
        var a = new T[n];
        for (int i = 0; i < n; i++) a[i] = (T)ES2.Read(r, p[0] & 0x7F);
        return a;
    }
}
