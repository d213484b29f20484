// Stand-in for the Unity engine (UnityEngine): ImageConversion (EncodeToPNG / LoadImage with real PNG bytes).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ImageConversion
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] s_Crc;

        // 8-bit RGB (RGB24) or RGBA PNG, filter 0, top row first.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height, ch = tex.HasAlpha ? 4 : 3;
            Color32[] px = tex.GetPixels32();
            var raw = new byte[(w * ch + 1) * h];
            int o = 0;
            for (int row = 0; row < h; row++)
            {
                raw[o++] = 0;
                int src = (h - 1 - row) * w;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = px[src + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b;
                    if (ch == 4) raw[o++] = c.a;
                }
            }
            var ms = new MemoryStream();
            ms.Write(Signature, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = (byte)(ch == 4 ? 6 : 2);
            Chunk(ms, "IHDR", ihdr);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        // Reads 8-bit RGB/RGBA non-interlaced PNGs (all five filters); the texture takes the image's size (ARGB32).
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            try
            {
                // Only PNG data can load here; anything without the PNG signature, JPG included,
                // gives false, whereas Unity's LoadImage also reads JPG files.
                if (data == null || data.Length < 8) return false;
                for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
                int w = 0, h = 0, type = -1, pos = 8;
                var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (int)ReadBE(data, pos);
                    string kind = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    int start = pos + 8;
                    if (len < 0 || start + len + 4 > data.Length) return false;
                    if (kind == "IHDR")
                    {
                        w = (int)ReadBE(data, start); h = (int)ReadBE(data, start + 4);
                        type = data[start + 9];
                        if (data[start + 8] != 8 || data[start + 12] != 0 || w <= 0 || h <= 0) return false;
                    }
                    else if (kind == "IDAT") idat.Write(data, start, len);
                    else if (kind == "IEND") break;
                    pos = start + len + 4;
                }
                int ch = type == 2 ? 3 : type == 6 ? 4 : 0;
                if (ch == 0) return false;

                int stride = w * ch;
                var raw = new byte[(stride + 1) * h];
                idat.Position = 0;
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    int read = 0, n;
                    while (read < raw.Length && (n = zs.Read(raw, read, raw.Length - read)) > 0) read += n;
                    if (read < raw.Length) return false;
                }
                var cur = new byte[stride];
                var prev = new byte[stride];
                var pixels = new Color[w * h];
                for (int row = 0; row < h; row++)
                {
                    int f = raw[row * (stride + 1)];
                    Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
                    Unfilter(f, cur, prev, ch);
                    int dst = (h - 1 - row) * w;
                    for (int x = 0, i = 0; x < w; x++, i += ch)
                        pixels[dst + x] = new Color(cur[i] / 255f, cur[i + 1] / 255f, cur[i + 2] / 255f, ch == 4 ? cur[i + 3] / 255f : 1f);
                    (cur, prev) = (prev, cur);
                }
                // markNonReadable is ignored in this stub, so the texture stays readable; in
                // Unity, passing true frees the texture's CPU copy after the upload.
                tex.Load(w, h, TextureFormat.ARGB32, pixels);
                return true;
            }
            catch (InvalidDataException) { return false; }
            catch (InvalidOperationException) { return false; }
        }

        static void Unfilter(int filter, byte[] cur, byte[] prev, int bpp)
        {
            for (int i = 0; i < cur.Length; i++)
            {
                int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                int add;
                switch (filter)
                {
                    case 0: add = 0; break;
                    case 1: add = a; break;
                    case 2: add = b; break;
                    case 3: add = (a + b) >> 1; break;
                    case 4:
                        int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                        add = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                        break;
                    default: throw new InvalidDataException("Unknown PNG filter " + filter);
                }
                cur[i] = (byte)(cur[i] + add);
            }
        }

        static uint ReadBE(byte[] d, int i) { return (uint)(d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]); }
        static void BigEndian(byte[] d, int i, uint v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

        static void Chunk(Stream s, string kind, byte[] body)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)body.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)kind[i];
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), body, 0, body.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            BigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] d, int start, int len)
        {
            if (s_Crc == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_Crc = t;
            }
            for (int i = start; i < start + len; i++) crc = s_Crc[(crc ^ d[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
