// Stand-in for the Unity engine (no renderer): the PNG encoder and decoder used by Texture2D.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class PngCodec
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static readonly uint[] CrcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }
        internal static uint Crc32(byte[] d, int offset, int length)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + length; i++) c = CrcTable[(c ^ d[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }
        static void WriteBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static uint ReadBE(byte[] b, int o) => (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]);

        // 8-bit RGBA, filter type 0 on every row; texture row 0 (bottom) is the last PNG row.
        internal static byte[] Encode(int w, int h, Color32[] px)
        {
            var raw = new byte[(w * 4 + 1) * h];
            int o = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < w; x++) { var c = px[y * w + x]; raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a; }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            var header = new byte[13];
            WriteBE(header, 0, (uint)w); WriteBE(header, 4, (uint)h); header[8] = 8; header[9] = 6;
            var ms = new MemoryStream();
            ms.Write(Signature, 0, Signature.Length);
            WriteChunk(ms, "IHDR", header); WriteChunk(ms, "IDAT", z.ToArray()); WriteChunk(ms, "IEND", Array.Empty<byte>());
            return ms.ToArray();
        }
        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            WriteBE(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, b, 8, data.Length);
            WriteBE(b, 8 + data.Length, Crc32(b, 4, 4 + data.Length));
            s.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Only PNG is read here: JPEG bytes, which Unity's ImageConversion.LoadImage also decodes,
        /// give false.
        /// </summary>
        internal static bool TryDecode(byte[] data, out int w, out int h, out Color32[] px)
        {
            try { if (Decode(data, out w, out h, out px)) return true; }
            catch (Exception e) when (e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException) { }
            w = h = 0; px = null;
            return false;
        }

        // Non-interlaced PNG: grey (1/2/4/8/16 bit), RGB, palette (1/2/4/8 bit), grey+alpha, RGBA
        // (8/16 bit), with tRNS transparency; 16-bit samples keep their high byte.
        static bool Decode(byte[] d, out int w, out int h, out Color32[] px)
        {
            w = h = 0; px = null;
            if (d == null || d.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (d[i] != Signature[i]) return false;
            int depth = 0, colorType = 0, interlace = 0, p = 8;
            bool header = false, end = false;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            while (!end && p + 12 <= d.Length)
            {
                uint len = ReadBE(d, p);
                if (len > (uint)(d.Length - p - 12)) return false;
                int n = (int)len, s = p + 8;
                if (Crc32(d, p + 4, n + 4) != ReadBE(d, s + n)) return false;
                string type = System.Text.Encoding.ASCII.GetString(d, p + 4, 4);
                switch (type)
                {
                    case "IHDR":
                        if (n < 13) return false;
                        w = (int)ReadBE(d, s); h = (int)ReadBE(d, s + 4); depth = d[s + 8]; colorType = d[s + 9]; interlace = d[s + 12];
                        if (d[s + 10] != 0 || d[s + 11] != 0) return false;
                        header = true; break;
                    case "PLTE": palette = d.AsSpan(s, n).ToArray(); break;
                    case "tRNS": trns = d.AsSpan(s, n).ToArray(); break;
                    case "IDAT": idat.Write(d, s, n); break;
                    case "IEND": end = true; break;
                }
                p += 12 + n;
            }
            if (!end || !header || interlace != 0 || w <= 0 || h <= 0) return false;
            int channels = colorType switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            bool depthOk = colorType == 0 ? depth is 1 or 2 or 4 or 8 or 16 : colorType == 3 ? depth is 1 or 2 or 4 or 8 : depth is 8 or 16;
            if (channels == 0 || !depthOk || (colorType == 3 && palette == null)) return false;

            int bits = channels * depth, bytesPerPixel = Math.Max(1, bits / 8);
            long strideL = ((long)w * bits + 7) / 8, total = (strideL + 1) * h;
            if (total > int.MaxValue || (long)w * h > int.MaxValue) return false;
            int stride = (int)strideL;
            var raw = new byte[total];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                for (int got = 0, r; got < raw.Length; got += r) if ((r = z.Read(raw, got, raw.Length - got)) == 0) return false;

            int Sample(byte[] row, int i) => depth == 8 ? row[i] : depth == 16 ? row[2 * i] << 8 | row[2 * i + 1]
                : row[i * depth / 8] >> (8 - depth - i * depth % 8) & ((1 << depth) - 1);
            byte Scale(int v) => (byte)(depth == 16 ? v >> 8 : depth == 8 ? v : v * 255 / ((1 << depth) - 1));
            int Key(int i) => trns[2 * i] << 8 | trns[2 * i + 1];

            var result = new Color32[w * h];
            byte[] prev = new byte[stride], cur = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int f = raw[y * (stride + 1)];
                if (f > 4) return false;
                Buffer.BlockCopy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bytesPerPixel ? cur[i - bytesPerPixel] : 0, b = prev[i], c = i >= bytesPerPixel ? prev[i - bytesPerPixel] : 0;
                    int pred = f switch { 0 => 0, 1 => a, 2 => b, 3 => (a + b) / 2, _ => Paeth(a, b, c) };
                    cur[i] = (byte)(cur[i] + pred);
                }
                int o = (h - 1 - y) * w;
                for (int x = 0; x < w; x++)
                {
                    Color32 col;
                    switch (colorType)
                    {
                        case 0: { int g = Sample(cur, x); byte v = Scale(g); col = new Color32(v, v, v, (byte)(trns != null && trns.Length >= 2 && g == Key(0) ? 0 : 255)); break; }
                        case 2:
                            {
                                int r = Sample(cur, 3 * x), g = Sample(cur, 3 * x + 1), bl = Sample(cur, 3 * x + 2);
                                bool clear = trns != null && trns.Length >= 6 && r == Key(0) && g == Key(1) && bl == Key(2);
                                col = new Color32(Scale(r), Scale(g), Scale(bl), (byte)(clear ? 0 : 255)); break;
                            }
                        case 3:
                            {
                                int k = Sample(cur, x);
                                if (3 * k + 2 >= palette.Length) return false;
                                col = new Color32(palette[3 * k], palette[3 * k + 1], palette[3 * k + 2], trns != null && k < trns.Length ? trns[k] : (byte)255); break;
                            }
                        case 4: { byte v = Scale(Sample(cur, 2 * x)); col = new Color32(v, v, v, Scale(Sample(cur, 2 * x + 1))); break; }
                        default: col = new Color32(Scale(Sample(cur, 4 * x)), Scale(Sample(cur, 4 * x + 1)), Scale(Sample(cur, 4 * x + 2)), Scale(Sample(cur, 4 * x + 3))); break;
                    }
                    result[o + x] = col;
                }
                (prev, cur) = (cur, prev);
            }
            px = result;
            return true;
        }
        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
