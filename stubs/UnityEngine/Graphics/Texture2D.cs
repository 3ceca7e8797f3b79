// Stand-in for the Unity engine (no renderer): Texture2D, a CPU pixel buffer with PNG encode/decode.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color32[] pixels;
        // A copy made field by field (e.g. by Instantiate) still points at the original's buffer;
        // the owner check gives the copy its own buffer before its first use.
        object owner;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) { Allocate(width, height); format = textureFormat; }

        public TextureFormat format { get; private set; }

        static Texture2D white;
        public static Texture2D whiteTexture => white ??= Filled("UnityWhite", new Color32(255, 255, 255, 255));
        static Texture2D Filled(string name, Color32 c)
        {
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = name };
            Array.Fill(t.pixels, c);
            return t;
        }

        // New textures start fully transparent.
        void Allocate(int w, int h)
        {
            if (w < 0 || h < 0) throw new ArgumentException("Texture dimensions must not be negative");
            width = w; height = h; pixels = new Color32[w * h]; owner = this;
        }

        Color32[] Pixels
        {
            get
            {
                if (owner != this) { pixels = pixels == null ? new Color32[width * height] : (Color32[])pixels.Clone(); owner = this; }
                return pixels;
            }
        }
        internal override Color32[] PixelBuffer() => Pixels;

        int Wrap(int v, int n) => wrapMode == TextureWrapMode.Clamp ? (v < 0 ? 0 : v >= n ? n - 1 : v) : ((v % n) + n) % n;
        int Index(int x, int y) => Wrap(y, height) * width + Wrap(x, width);
        void CheckBlock(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > width || y + h > height) throw new ArgumentException("Texture rectangle is out of bounds");
        }

        // Coordinates outside the texture are clamped or repeated according to wrapMode.
        public Color GetPixel(int x, int y) => width == 0 || height == 0 ? default : ToColor(Pixels[Index(x, y)]);
        public void SetPixel(int x, int y, Color color) { if (width > 0 && height > 0) Pixels[Index(x, y)] = ToColor32(color); }

        public Color[] GetPixels(int miplevel = 0) => GetPixels(0, 0, width, height);
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel = 0)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var px = Pixels; var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = ToColor(px[(y + j) * width + x + i]);
            return r;
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            var px = Pixels;
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) px[(y + j) * width + x + i] = ToColor32(colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32(int miplevel = 0) => (Color32[])Pixels.Clone();
        public void SetPixels32(Color32[] colors, int miplevel = 0)
        {
            if (colors == null || colors.Length < width * height) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, Pixels, width * height);
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Copies a block of RenderTexture.active into this texture at (destX, destY). With no active
        // render texture (there is no screen) the block reads as transparent.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            Color32[] src = rt?.PixelBuffer();
            int rw = rt?.width ?? 0, rh = rt?.height ?? 0;
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            var px = Pixels;
            for (int j = 0; j < sh; j++)
                for (int i = 0; i < sw; i++)
                {
                    int dx = destX + i, dy = destY + j, x = sx + i, y = sy + j;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    px[dy * width + dx] = src != null && x >= 0 && y >= 0 && x < rw && y < rh ? src[y * rw + x] : default;
                }
        }

        public byte[] EncodeToPNG() => PngCodec.Encode(width, height, Pixels);
        // No JPEG encoder: this returns the PNG bytes (nothing in the game needs real JPEG data).
        public byte[] EncodeToJPG(int quality = 75) => EncodeToPNG();

        // Decodes PNG data (the only format supported); on success the texture takes the image's
        // size and the ARGB32 format, otherwise it is left unchanged and false is returned.
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (!PngCodec.TryDecode(data, out int w, out int h, out Color32[] px)) return false;
            width = w; height = h; pixels = px; owner = this; format = TextureFormat.ARGB32;
            return true;
        }
    }
}
