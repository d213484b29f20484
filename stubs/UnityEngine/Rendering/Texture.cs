// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D, TextureFormat, RenderTexture, Sprite, ScreenCapture.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGBAHalf = 17, RGBAFloat = 20 }
    public enum TextureWrapMode { Clamp = 1 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public TextureWrapMode wrapMode { get; set; }
    }

    // Pixels are kept from the bottom row up, as Unity; 8-bit formats keep 8-bit values, RGB24 an alpha of 1.
    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored and no mip levels exist, whereas Unity allocates a full mip chain
        /// when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Allocate(width, height, textureFormat); }

        public TextureFormat format { get; private set; }
        public override int width { get { return m_Width; } set { throw new NotSupportedException("Use Texture2D.Resize."); } }
        public override int height { get { return m_Height; } set { throw new NotSupportedException("Use Texture2D.Resize."); } }
        internal bool HasAlpha => format != TextureFormat.RGB24;

        void Allocate(int w, int h, TextureFormat fmt)
        {
            if (w < 0 || h < 0) throw new ArgumentException("Texture2D: negative size.");
            m_Width = w; m_Height = h; format = fmt;
            m_Pixels = new Color[w * h];
            if (!HasAlpha) Array.Fill(m_Pixels, new Color(0f, 0f, 0f, 1f));
        }

        Color Store(Color c)
        {
            if (!HasAlpha) c.a = 1f;
            if (format == TextureFormat.RGBAHalf || format == TextureFormat.RGBAFloat) return c;
            return new Color(Quantize(c.r), Quantize(c.g), Quantize(c.b), Quantize(c.a));
        }
        static float Quantize(float v) { return (float)Math.Round(Math.Clamp(v, 0f, 1f) * 255f) / 255f; }

        // Unity's old Resize: reallocates, the contents are not kept (cleared here).
        public bool Resize(int width, int height) { Allocate(width, height, format); return true; }
        /// <summary>
        /// Does nothing here, unlike Unity, which uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        // Coordinates outside the texture repeat or clamp by wrapMode, as Unity.
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return default;
            return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }
        int Wrap(int v, int size) { return wrapMode == TextureWrapMode.Clamp ? Math.Clamp(v, 0, size - 1) : (v % size + size) % size; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(m_Pixels, (y + j) * m_Width + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: array is smaller than the block.");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) m_Pixels[(y + j) * m_Width + x + i] = Store(colors[j * blockWidth + i]);
        }

        void CheckBlock(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_Width || y + h > m_Height)
                throw new ArgumentException($"Texture rectangle is out of bounds ({x} + {w} > {m_Width} or {y} + {h} > {m_Height})");
        }

        public Color32[] GetPixels32()
        {
            var r = new Color32[m_Pixels.Length];
            for (int i = 0; i < r.Length; i++)
            {
                Color c = m_Pixels[i];
                r[i] = new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
            }
            return r;
        }
        static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        // ImageConversion.LoadImage: new size and format, pixels bottom row first.
        internal void Load(int w, int h, TextureFormat fmt, Color[] pixels)
        {
            Allocate(w, h, fmt);
            for (int i = 0; i < pixels.Length; i++) m_Pixels[i] = Store(pixels[i]);
        }
    }

    /// <summary>
    /// No members here, unlike Unity's RenderTexture, so nothing can be rendered into it.
    /// </summary>
    public class RenderTexture : Texture
    {
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels from the rect's bottom-left corner, as Unity.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        // Local bounds: the rect in world units around the pivot.
        public Bounds bounds => new Bounds(
            new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite
            {
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : ""
            };
    }

    public static class ScreenCapture
    {
        // Nothing is drawn: a Screen-sized texture of the main camera's background colour (black without one).
        public static Texture2D CaptureScreenshotAsTexture()
        {
            var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            Camera cam = Camera.main;
            var pixels = new Color[Screen.width * Screen.height];
            Array.Fill(pixels, cam != null ? cam.backgroundColor : Color.black);
            tex.SetPixels(pixels);
            return tex;
        }
    }
}
