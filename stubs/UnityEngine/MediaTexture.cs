// Stand-in for the Unity engine (UnityEngine): textures held as pixels in memory, and sprites over them.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

    public class Texture : Object
    {
        protected int texWidth, texHeight;
        public int width => texWidth;
        public int height => texHeight;
    }

    // Pixels are kept bottom row first, as the engine gives them out. A new texture is clear (0,0,0,0).
    public class Texture2D : Texture
    {
        Color[] pixels;
        TextureFormat fmt;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative");
            fmt = textureFormat;
            Resize(width, height);
        }

        public TextureFormat format => fmt;

        void Resize(int w, int h)
        {
            texWidth = w;
            texHeight = h;
            pixels = new Color[w * h];
        }

        internal void Fill(int w, int h, Color c)
        {
            Resize(w, h);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(c);
        }

        bool HasAlpha => fmt != TextureFormat.RGB24 && fmt != TextureFormat.DXT1;

        Color Store(Color c)
        {
            // Channels are clamped but kept at full float precision, whereas Unity's 8-bit formats
            // such as RGBA32 round each channel to a multiple of 1/255, so 0.5 reads back as about
            // 0.502 there.
            c = new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), Mathf.Clamp01(c.a));
            if (fmt == TextureFormat.Alpha8) return new Color(1, 1, 1, c.a);
            if (!HasAlpha) c.a = 1;
            return c;
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            // Out-of-range coordinates always clamp to the edge here, which GetPixelBilinear also
            // relies on; Unity clamps or repeats them by the texture's wrap mode, and a new
            // texture repeats by default.
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = Store(color);
        }

        /// <summary>
        /// The mip level is ignored and the full-size pixels are always returned; the stub keeps no
        /// mip chain, so SetPixels below likewise ignores its level argument.
        /// </summary>
        public Color[] GetPixels(int miplevel) => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors) => SetPixels(colors, 0);

        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null || colors.Length != pixels.Length)
                throw new ArgumentException("Array size must be width*height of the texture");
            for (int i = 0; i < colors.Length; i++) pixels[i] = Store(colors[i]);
        }

        // Bilinear sample at normalized coordinates (u,v); pixel centres sit at (i+0.5)/width; edges clamp.
        public Color GetPixelBilinear(float u, float v)
        {
            if (width == 0 || height == 0) return Color.clear;
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        // Reads the screen into the texture at (destX, destY). The stand-in never draws, so the screen is opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height) continue;
                    SetPixel(destX + i, destY + j, Color.black);
                }
        }

        // Pixels live in memory only, so there is nothing to upload.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        public byte[] EncodeToPNG() => Png.Encode(pixels, width, height, HasAlpha);

        // Replaces size and pixels with the PNG's; false (texture unchanged) when the data is not a PNG it can read.
        public bool LoadImage(byte[] data)
        {
            if (!Png.Decode(data, out int w, out int h, out Color[] decoded)) return false;
            Resize(w, h);
            for (int i = 0; i < decoded.Length; i++) pixels[i] = Store(decoded[i]);
            return true;
        }
    }

    public class Sprite : Object
    {
        Texture2D tex;
        Rect spriteRect;
        Vector2 pivotPixels;
        float ppu;

        Sprite() { }

        // pivot is normalized (0..1 of the rect); the sprite's pivot property gives it in pixels, as the engine does.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite: the rect is outside the texture");
            return new Sprite
            {
                tex = texture,
                spriteRect = rect,
                pivotPixels = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                ppu = pixelsPerUnit,
                name = texture.name
            };
        }

        public Texture2D texture => tex;
        public Rect rect => spriteRect;

        public Bounds bounds => new Bounds(
            new Vector3((spriteRect.width / 2f - pivotPixels.x) / ppu, (spriteRect.height / 2f - pivotPixels.y) / ppu, 0),
            new Vector3(spriteRect.width / ppu, spriteRect.height / ppu, 0));
    }
}
