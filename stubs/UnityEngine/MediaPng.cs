// Stand-in for the Unity engine (UnityEngine): PNG writing and reading for Texture2D and WWW (8-bit, non-interlaced).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        static uint Crc(byte[] data, int start, int count)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        static void WriteUInt(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static uint ReadUInt(byte[] b, int i) => (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
            Array.Copy(data, 0, buf, 4, data.Length);
            WriteUInt(s, (uint)data.Length);
            s.Write(buf, 0, buf.Length);
            WriteUInt(s, Crc(buf, 0, buf.Length));
        }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        // pixels are stored bottom row first (as Texture2D keeps them); PNG rows go top first.
        public static byte[] Encode(Color[] pixels, int width, int height, bool alpha)
        {
            int channels = alpha ? 4 : 3;
            var raw = new byte[height * (1 + width * channels)];
            int o = 0;
            for (int row = 0; row < height; row++)
            {
                raw[o++] = 0; // filter: none
                int y = height - 1 - row;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw[o++] = ToByte(c.r); raw[o++] = ToByte(c.g); raw[o++] = ToByte(c.b);
                    if (alpha) raw[o++] = ToByte(c.a);
                }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

            var ihdr = new MemoryStream();
            WriteUInt(ihdr, (uint)width); WriteUInt(ihdr, (uint)height);
            ihdr.WriteByte(8); ihdr.WriteByte((byte)(alpha ? 6 : 2)); ihdr.WriteByte(0); ihdr.WriteByte(0); ihdr.WriteByte(0);

            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            WriteChunk(png, "IHDR", ihdr.ToArray());
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Returns false for anything that is not an 8-bit non-interlaced PNG (grey, RGB, palette, grey+alpha, RGBA).
        public static bool Decode(byte[] data, out int width, out int height, out Color[] pixels)
        {
            width = height = 0; pixels = null;
            if (data == null || data.Length < 8) return false;
            // Only the PNG signature is recognized, so JPEG data, which Unity's
            // Texture2D.LoadImage also reads, gives false here and leaves the texture unchanged.
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            int colorType = -1, depth = 0, interlace = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            int p = 8;
            while (p + 8 <= data.Length)
            {
                int len = (int)ReadUInt(data, p);
                string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                int start = p + 8;
                if (len < 0 || start + len + 4 > data.Length) return false;
                if (ReadUInt(data, start + len) != Crc(data, p + 4, len + 4)) return false;
                if (type == "IHDR")
                {
                    width = (int)ReadUInt(data, start); height = (int)ReadUInt(data, start + 4);
                    depth = data[start + 8]; colorType = data[start + 9]; interlace = data[start + 12];
                }
                else if (type == "PLTE") { palette = new byte[len]; Array.Copy(data, start, palette, 0, len); }
                else if (type == "tRNS") { trns = new byte[len]; Array.Copy(data, start, trns, 0, len); }
                else if (type == "IDAT") idat.Write(data, start, len);
                else if (type == "IEND") break;
                p = start + len + 4;
            }
            int channels = colorType switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (channels == 0 || depth != 8 || interlace != 0 || width <= 0 || height <= 0) return false;
            if (colorType == 3 && palette == null) return false;

            byte[] raw;
            try
            {
                idat.Position = 0;
                var outp = new MemoryStream();
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(outp);
                raw = outp.ToArray();
            }
            catch (InvalidDataException) { return false; }

            int stride = width * channels;
            if (raw.Length < height * (stride + 1)) return false;
            var prev = new byte[stride];
            var cur = new byte[stride];
            var result = new Color[width * height];
            for (int row = 0; row < height; row++)
            {
                int f = raw[row * (stride + 1)];
                int src = row * (stride + 1) + 1;
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0;
                    int b = prev[i];
                    int c = i >= channels ? prev[i - channels] : 0;
                    int pred = f switch
                    {
                        0 => 0,
                        1 => a,
                        2 => b,
                        3 => (a + b) / 2,
                        4 => Paeth(a, b, c),
                        _ => -1
                    };
                    if (pred < 0) return false;
                    cur[i] = (byte)(raw[src + i] + pred);
                }
                int y = height - 1 - row;
                for (int x = 0; x < width; x++)
                {
                    int i = x * channels;
                    byte r, g, bl, al = 255;
                    switch (colorType)
                    {
                        case 0: r = g = bl = cur[i]; if (trns != null && trns.Length >= 2 && trns[1] == cur[i]) al = 0; break;
                        case 2:
                            r = cur[i]; g = cur[i + 1]; bl = cur[i + 2];
                            if (trns != null && trns.Length >= 6 && trns[1] == r && trns[3] == g && trns[5] == bl) al = 0;
                            break;
                        case 3:
                            int k = cur[i] * 3;
                            if (k + 2 >= palette.Length) return false;
                            r = palette[k]; g = palette[k + 1]; bl = palette[k + 2];
                            if (trns != null && cur[i] < trns.Length) al = trns[cur[i]];
                            break;
                        case 4: r = g = bl = cur[i]; al = cur[i + 1]; break;
                        default: r = cur[i]; g = cur[i + 1]; bl = cur[i + 2]; al = cur[i + 3]; break;
                    }
                    result[y * width + x] = new Color32(r, g, bl, al);
                }
                var t = prev; prev = cur; cur = t;
            }
            pixels = result;
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
