// Stand-in for fo-dicom: reads DICOM Part 10 files (implicit/explicit VR little endian) and renders grey monochrome images.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Dicom
{
    /// <summary>
    /// An explicit VR big endian file gives an empty dataset in this stub, whereas fo-dicom reads
    /// its elements.
    /// </summary>
    public class DicomFile
    {
        const string ImplicitLE = "1.2.840.10008.1.2", ExplicitLE = "1.2.840.10008.1.2.1", ExplicitBE = "1.2.840.10008.1.2.2";
        static readonly HashSet<string> LongVrs = new HashSet<string> { "OB", "OD", "OF", "OL", "OV", "OW", "SQ", "SV", "UC", "UN", "UR", "UT", "UV" };

        public DicomDataset Dataset { get; private set; }

        public static DicomFile Open(string fileName)
        {
            byte[] b = File.ReadAllBytes(fileName);
            if (b.Length < 132 || Encoding.ASCII.GetString(b, 128, 4) != "DICM") throw new InvalidDataException("Not a DICOM Part 10 file: " + fileName);
            var meta = new Dictionary<uint, byte[]>();
            int p = Parse(b, 132, b.Length, false, true, meta);
            string ts = meta.TryGetValue(0x00020010, out byte[] t) ? Encoding.ASCII.GetString(t).Trim('\0', ' ') : ExplicitLE;
            var ds = new DicomDataset { Supported = ts == ImplicitLE || ts == ExplicitLE };
            if (ts != ExplicitBE) Parse(b, p, b.Length, ts == ImplicitLE, false, ds.Elements);
            return new DicomFile { Dataset = ds };
        }

        // Reads elements from p up to end, or to a delimiter item (returning past it). Elements are kept only
        // when into is given; undefined-length sequences, items and encapsulated data are skipped recursively.
        static int Parse(byte[] b, int p, int end, bool implicitVr, bool metaOnly, Dictionary<uint, byte[]> into)
        {
            while (p + 8 <= end)
            {
                ushort group = BitConverter.ToUInt16(b, p);
                if (metaOnly && group != 2) break;
                uint tag = (uint)group << 16 | BitConverter.ToUInt16(b, p + 2);
                p += 4;
                if (tag == 0xFFFEE00D || tag == 0xFFFEE0DD) return p + 4;
                uint len;
                string vr = null;
                if (implicitVr || group == 0xFFFE) { len = BitConverter.ToUInt32(b, p); p += 4; }
                else
                {
                    vr = Encoding.ASCII.GetString(b, p, 2);
                    if (LongVrs.Contains(vr)) { len = BitConverter.ToUInt32(b, p + 4); p += 8; }
                    else { len = BitConverter.ToUInt16(b, p + 2); p += 4; }
                }
                if (len == 0xFFFFFFFF) { p = Parse(b, p, end, implicitVr || vr == "UN", false, null); continue; }
                if (len > end - p) len = (uint)(end - p);
                if (into != null) into[tag] = b.AsSpan(p, (int)len).ToArray();
                p += (int)len;
            }
            return p;
        }
    }

    public class DicomDataset
    {
        internal readonly Dictionary<uint, byte[]> Elements = new Dictionary<uint, byte[]>();
        internal bool Supported;

        internal string Text(uint tag) => Elements.TryGetValue(tag, out byte[] v) ? Encoding.ASCII.GetString(v).Trim('\0', ' ') : "";

        internal double Number(uint tag, double fallback) =>
            double.TryParse(Text(tag).Split('\\')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : fallback;

        internal int UShort(uint tag, int fallback) => Elements.TryGetValue(tag, out byte[] v) && v.Length >= 2 ? BitConverter.ToUInt16(v, 0) : fallback;
    }

    public class DicomPixelData
    {
        internal int Rows, Columns, BitsAllocated, BitsStored;
        internal bool Signed;

        /// <summary>
        /// This stub ignores newPixelData and returns null unless the data are uncompressed,
        /// single-sample and 8 or 16 bits allocated. fo-dicom's Create also handles colour and
        /// other layouts rather than giving null.
        /// </summary>
        public static DicomPixelData Create(DicomDataset dataset, bool newPixelData = false)
        {
            var px = new DicomPixelData
            {
                Rows = dataset.UShort(0x00280010, 0),
                Columns = dataset.UShort(0x00280011, 0),
                BitsAllocated = dataset.UShort(0x00280100, 16),
                Signed = dataset.UShort(0x00280103, 0) == 1,
            };
            px.BitsStored = dataset.UShort(0x00280101, px.BitsAllocated);
            bool ok = dataset.Supported && dataset.Elements.ContainsKey(0x7FE00010) && px.Rows > 0 && px.Columns > 0
                && (px.BitsAllocated == 8 || px.BitsAllocated == 16) && dataset.UShort(0x00280002, 1) == 1;
            return ok ? px : null;
        }
    }
}

namespace Dicom.Imaging
{
    public interface IImage { }

    internal class GreyImage : IImage
    {
        internal int Width, Height;
        internal Color[] Pixels;
    }

    public class DicomImage
    {
        readonly DicomDataset dataset;

        // the first frame only: the one caller renders frame 0
        public DicomImage(DicomDataset dataset, int frame = 0)
        {
            this.dataset = dataset;
        }

        public IImage RenderImage(int frame = 0)
        {
            DicomPixelData px = DicomPixelData.Create(dataset) ?? throw new InvalidDataException("Unsupported DICOM pixel data");
            int w = px.Columns, h = px.Rows, bytes = px.BitsAllocated / 8, n = w * h;
            byte[] data = dataset.Elements[0x7FE00010];
            if (n * bytes > data.Length) throw new InvalidDataException("DICOM pixel data too short");
            double slope = dataset.Number(0x00281053, 1), intercept = dataset.Number(0x00281052, 0);
            int bits = Math.Min(px.BitsStored, px.BitsAllocated);
            var values = new double[n];
            double min = double.MaxValue, max = double.MinValue;
            for (int i = 0; i < n; i++)
            {
                int raw = bytes == 1 ? data[i] : BitConverter.ToUInt16(data, 2 * i);
                raw &= (1 << bits) - 1;
                if (px.Signed && (raw & (1 << (bits - 1))) != 0) raw -= 1 << bits;
                double v = raw * slope + intercept;
                values[i] = v;
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            double lo = min, hi = max, width = dataset.Number(0x00281051, 0);
            if (width > 0)
            {
                double centre = dataset.Number(0x00281050, 0);
                lo = centre - 0.5 - (width - 1) / 2;
                hi = centre - 0.5 + (width - 1) / 2;
            }
            bool invert = dataset.Text(0x00280004) == "MONOCHROME1";
            var pixels = new Color[n];
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                {
                    double v = values[r * w + c];
                    float g = hi > lo ? (float)Math.Clamp((v - lo) / (hi - lo), 0, 1) : (v > lo ? 1f : 0f);
                    if (invert) g = 1 - g;
                    pixels[(h - 1 - r) * w + c] = new Color(g, g, g, 1);
                }
            return new GreyImage { Width = w, Height = h, Pixels = pixels };
        }
    }

    public static class UnityImageExtensions
    {
        public static Texture2D AsTexture2D(this IImage image)
        {
            var img = (GreyImage)image;
            var tex = new Texture2D(img.Width, img.Height);
            tex.SetPixels(img.Pixels);
            tex.Apply();
            return tex;
        }
    }
}
