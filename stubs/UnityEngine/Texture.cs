// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture and Graphics (the engine is not available here): there is
// no GPU, so a Texture2D keeps its pixels in memory (bottom row first, as in the engine) and encodes and decodes PNG/JPG
// through StbImageSharp/StbImageWriteSharp; a RenderTexture is never drawn into and Graphics.Blit draws nothing.
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            base.width = width;
            base.height = height;
            format = textureFormat;
            m_pixels = new Color[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge pixel in this stub, unlike
            // Unity, which clamps or repeats them according to the texture's wrapMode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_pixels[y * width + x] = color;
        }

        /// <summary>Bilinear sample at normalized coordinates (u, v), clamped at the edges.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        public Color[] GetPixels() => (Color[])m_pixels.Clone();
        /// <summary>
        /// The mip level is ignored and the full-size pixels are returned, since this stub keeps no
        /// mipmaps; Unity returns the pixels of the requested, smaller mip level.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_pixels, m_pixels.Length);
        }

        /// <summary>
        /// The mip level is ignored and the full-size pixels are written, since this stub keeps no
        /// mipmaps; Unity writes only the requested mip level.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel) => SetPixels(colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least blockWidth*blockHeight");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[m_pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_pixels[i];
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length < m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = colors[i];
        }

        /// <summary>Raw pixel bytes in the texture's format (RGB24: 3 bytes, RGBA32/ARGB32: 4 bytes a pixel).</summary>
        public void LoadRawTextureData(byte[] data)
        {
            int bpp = format == TextureFormat.RGB24 ? 3 : 4;
            if (data == null || data.Length < m_pixels.Length * bpp)
                throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < m_pixels.Length; i++)
            {
                int o = i * bpp;
                Color32 c;
                switch (format)
                {
                    case TextureFormat.RGB24: c = new Color32(data[o], data[o + 1], data[o + 2], 255); break;
                    case TextureFormat.ARGB32: c = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]); break;
                    default: c = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]); break;
                }
                m_pixels[i] = c;
            }
        }

        /// <summary>Copies pixels of the active RenderTexture; nothing is ever drawn into one here, so they are clear.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, Color.clear);
        }

        /// <summary>Uploads to the GPU in the engine; the pixels here are already where they are read from.</summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(TopDownRgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
                return stream.ToArray();
            }
        }

        byte[] TopDownRgba()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_pixels[y * width + x];
                    int o = ((height - 1 - y) * width + x) * 4;
                    data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a;
                }
            return data;
        }

        /// <summary>Takes the size and pixels of PNG/JPG file bytes (ImageConversion.LoadImage); false when they are not an image.</summary>
        public bool LoadImage(byte[] data)
        {
            var image = Decode(data);
            if (image == null) return false;
            base.width = image.width; base.height = image.height; format = TextureFormat.RGBA32; m_pixels = image.m_pixels;
            return true;
        }

        /// <summary>A texture decoded from PNG/JPG file bytes, or null when they are not an image.</summary>
        internal static Texture2D Decode(byte[] fileBytes)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(fileBytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return null;
            }
            var texture = new Texture2D(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int o = ((image.Height - 1 - y) * image.Width + x) * 4;
                    texture.m_pixels[y * image.Width + x] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
                }
            return texture;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>
        /// The format argument is dropped in this stub, so nothing records it; Unity creates the
        /// render texture in that format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }

        public int depth { get; set; }

        /// <summary>The render target that ReadPixels reads from.</summary>
        public static RenderTexture active { get; set; }
    }

    public static class Graphics
    {
        /// <summary>Copies src into dest with a shader on the GPU; nothing is drawn here.</summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
