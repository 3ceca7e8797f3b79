// Stand-in for the Unity engine (no renderer): RenderTexture, a render target held as a CPU pixel buffer.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        Color32[] pixels;
        object owner;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }

        // Temporaries are not pooled: each call returns a new, blank render texture.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) => temp?.Release();

        // A created render texture is blank (transparent); as in Unity, using one creates it.
        public bool Create() { if (pixels == null) { pixels = new Color32[width * height]; owner = this; } return true; }
        public void Release() => pixels = null;

        internal override Color32[] PixelBuffer()
        {
            if (pixels != null && owner != this) { pixels = (Color32[])pixels.Clone(); owner = this; }
            Create();
            return pixels;
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);

        // No shaders: the material only receives the source as _MainTex (as in Unity) and the pixels
        // are copied, rescaled to the destination with nearest sampling. dest becomes the active target.
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            if (mat != null) { if (source != null) mat.mainTexture = source; else source = mat.mainTexture; }
            RenderTexture.active = dest;
            if (dest == null || source == null) return;
            Color32[] src = source.PixelBuffer();
            if (src == null) return;
            if (source == dest) src = (Color32[])src.Clone();
            Color32[] dst = dest.PixelBuffer();
            int sw = source.width, sh = source.height, dw = dest.width, dh = dest.height;
            if (sw == 0 || sh == 0) return;
            for (int y = 0; y < dh; y++)
            {
                int sy = System.Math.Min(sh - 1, (int)((y + 0.5) * sh / dh));
                for (int x = 0; x < dw; x++) dst[y * dw + x] = src[sy * sw + System.Math.Min(sw - 1, (int)((x + 0.5) * sw / dw))];
            }
        }
    }
}
