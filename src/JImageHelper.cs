/*
 * Static helpers that create, fill, copy, crop, rotate, flip and convert Unity textures and raw
 * pixel arrays, plus saving to and loading from image files. Most texture methods finish with
 * Apply so CPU-side pixel edits reach the GPU copy. The array methods work on row-major Color32 or
 * byte buffers whose sizes the caller must match to the given width and height.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// 이미지 처리에 활용될 이미지 지원 도우미 클래스
    /// </summary>
    public class JImageHelper
    {
        public static Texture2D MakeTextureRGBA(int width, int height)
        {
            return MakeTextureRGBA(width, height, null);
        }
        public static Texture2D MakeTextureRGBA(int width, int height, byte[] colorBytes)
        {
            // Created without a mip chain and as a linear texture, so raw bytes are used without
            // sRGB conversion.
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false, true);

            if (null != colorBytes)
            {
                // colorBytes must be exactly width*height*4 bytes, for example 2*2*4 = 16; flipY
                // makes the first row of bytes the top row.
                LoadTexture(texture, colorBytes, true);
            }

            return texture;
        }

        public static Texture2D MakeTextureRGB(int width, int height)
        {
            return MakeTextureRGB(width, height, null);
        }

        public static Texture2D MakeTextureRGB(int width, int height, byte[] colorBytes)
        {
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false, true);

            if (null != colorBytes)
            {
                // Loads the bytes as they are, with no row flip here; the bytes must be
                // width*height*3, for example 2*2*3 = 12.
                UpdateTexture(texture, colorBytes, true);
            }

            return texture;
        }

        public static void LoadTexture(Texture2D texture, byte[] colorBytes, bool flipY = true)
        {
            texture.LoadRawTextureData(colorBytes);
            if (flipY)
            {
                // Reads the just-loaded pixels back, reverses the row order into a new array and
                // writes them in, so one Apply below uploads the flipped result.
                var colors = texture.GetPixels32();
                var flipped = new Color32[colors.Length];
                FlipY(colors, flipped, texture.width, texture.height);
                texture.SetPixels32(flipped);
            }
            texture.Apply();
        }

        public static void ClearTexture(Texture2D texture, Color32 c)
        {
            var colors = texture.GetPixels32();
            // Overwrites every pixel with c; Apply then uploads the change.
            for (int i = 0; i < colors.Length; ++i) colors[i] = c;
            texture.SetPixels32(colors);
            texture.Apply();
        }

        public static Texture2D CropTexture(Texture2D src_tex, float x, float y, float w, float h)
        {
            Texture2D cropped_tex = new Texture2D((int)w, (int)h);
            // x and y are the lower-left corner of the region in source pixels, truncated to int
            // like the size; the region must lie inside the source.
            Color[] pix = src_tex.GetPixels((int)x, (int)y, (int)w, (int)h);
            cropped_tex.SetPixels(pix);
            return cropped_tex;
        }

        public static Texture2D ResizeTexture(Texture2D src_tex, float x, float y, float dest_width, float dest_height)
        {
            Texture2D rs_tex = new Texture2D((int)dest_width, (int)dest_height);
            int w = src_tex.width;
            int h = src_tex.height;
            // The whole source is written with its lower-left corner at (x, y), so the destination
            // must be at least x+width by y+height; pixels are copied, not scaled.
            rs_tex.SetPixels((int)x, (int)y, w, h, src_tex.GetPixels());
            return rs_tex;
        }

        private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
            Color[] rpixels = result.GetPixels(0);
            float incX = 1.0f / (float)targetWidth;
            float incY = 1.0f / (float)targetHeight;
            for (int px = 0; px < rpixels.Length; px++)
            {
                // Walks result pixels row by row: px % targetWidth is the column and px /
                // targetWidth the row, each scaled to 0..1 for bilinear sampling; for targetWidth
                // 4, px 6 samples at (0.5, 1/targetHeight).
                rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
            }
            result.SetPixels(rpixels, 0);
            result.Apply();
            return result;
        }

        public static Texture2D RotateTextureCW(Texture2D t)
        {
            // flip the texture 90' degress
            Texture2D ret_texture = new Texture2D(t.height, t.width, t.format, false);
            Color[] pixels = t.GetPixels();

            for (int j = 0; j < t.width; j++)
            {
                for (int i = 0; i < t.height; i++)
                {
                    // Output pixel (i, j) takes the source pixel in row i, column width-1-j, so
                    // the output is height wide and width tall; for a 3x2 source, output (0,0)
                    // reads index 2.
                    int nindex = i * t.width + ((t.width - 1) - j);
                    ret_texture.SetPixel(i, j, pixels[nindex]);
                }
            }

            ret_texture.Apply();
            return ret_texture;
        }

        public static void UpdateTexture(Texture2D texture, byte[] colorBytes, bool flipY = true)
        {
            texture.LoadRawTextureData(colorBytes);
            texture.Apply();
        }

        public static Texture2D ConvertRenderTexture(RenderTexture rt)
        {
            if (null == rt)
            {
                return null;
            }

            Texture2D colorTexture = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
            ConvertRenderTexture(rt, colorTexture);
            return colorTexture;
        }

        public static bool ConvertRenderTexture(RenderTexture rt, Texture2D target)
        {
            if (null == rt
                || null == target)
            {
                return false;
            }

            // ReadPixels copies from the active render texture, so rt is made active first and
            // active is set back to null afterwards; target must be at least rt's size.
            RenderTexture.active = rt;
            target.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            target.Apply();
            RenderTexture.active = null;

            return true;
        }

        public static void UpdateImage(Color32[] dest_image, byte[] colorBytes)
        {
            int idx = -1;

            for (int i = 0; i < dest_image.Length; ++i)
            {
                Color32 c = dest_image[i];
                // Four bytes per pixel in r, g, b, a order, so colorBytes needs at least 4 *
                // dest_image.Length bytes; the existing colors are fully replaced.
                c.r = colorBytes[++idx];
                c.g = colorBytes[++idx];
                c.b = colorBytes[++idx];
                c.a = colorBytes[++idx];
                dest_image[i] = c;
            }
        }

        /// <summary>
        /// Copies the given image into dest_image with the Y axis flipped.
        /// </summary>
        /// <param name="src_image">Source image.</param>
        /// <param name="dest_image">Destination image.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public static void FlipY(Color32[] src_image, Color32[] dest_image, int width, int height)
        {
            for (int y = 0; y < height; ++y)
            {
                // Row y of the source becomes row height-y-1 of the destination; with height 3,
                // row 0 goes to row 2 and row 1 stays. Both arrays need width*height entries.
                Array.Copy(src_image, y * width, dest_image, (height - y - 1) * width, width);
            }
        }

        public static byte[] Color32ArrayToByteArray(Color32[] colors, ref byte[] bytes)
        {
            if (colors == null || colors.Length == 0)
                return null;

            // Color32 is four bytes, so 100 colors need 400 bytes; a caller-supplied bytes array
            // must already hold at least that many or the copy throws.
            int lengthOfColor32 = Marshal.SizeOf(typeof(Color32));
            int length = lengthOfColor32 * colors.Length;
            if (null == bytes)
            {
                bytes = new byte[length];
            }

            GCHandle handle = default(GCHandle);

            try
            {
                // Pinning stops the garbage collector from moving the array while its address is
                // copied from; the finally block releases the pin even if the copy fails.
                handle = GCHandle.Alloc(colors, GCHandleType.Pinned);
                IntPtr ptr = handle.AddrOfPinnedObject();
                Marshal.Copy(ptr, bytes, 0, length);
            }
            finally
            {
                if (handle != default(GCHandle))
                    handle.Free();
            }

            return bytes;
        }

        public static void RotateImage(Color32[] src_image, Color32[] dest_image, int src_width, int src_height, eImageOrientationType rot_type)
        {
            // 0도 회전은.. 그냥 그대로 붙여넣기
            if (rot_type == eImageOrientationType.Angle0)
            {
                // Angle0 copies straight through, so the switch below only meets the other types.
                Array.Copy(src_image, 0, dest_image, 0, src_image.Length);
                return;
            }

            int u = 0;
            int v = 0;

            for (int y = 0; y < src_height; y++)
            {
                for (int x = 0; x < src_width; x++)
                {
                    switch (rot_type)
                    {
                        case eImageOrientationType.Angle0:
                            v = y * src_width + x;  // 0' 
                            break;
                        case eImageOrientationType.Angle90:
                            // Source pixels are read in order (u) and scattered to index v; for a
                            // 90 degree turn the destination is src_height wide, so with a 3x2
                            // source, source (0,0) lands at index 1.
                            v = x * src_height + (src_height - y - 1); // 90' 
                            break;
                        case eImageOrientationType.Angle180:
                            v = ((src_height - y - 1) * src_width + (src_width - x - 1));
                            break;
                        case eImageOrientationType.Angle270:
                            v = (src_width - x - 1) * src_height + y;
                            break;

                        // 좌우 반전
                        case eImageOrientationType.FlipHorizontal:
                            v = y * src_width + (src_width - x - 1);
                            break;
                        // 상하 반전
                        case eImageOrientationType.FlipVerticle:
                            v = (src_height - y - 1) * src_width + x;
                            break;
                    }

                    dest_image[v] = src_image[u];
                    ++u;
                }
            }
        }

        public static void RotateImage(Color32[] src_image, byte[] dest_image, int dest_width, int dest_height)
        {
            int idx = 0;
            int u = 0;

            for (int y = 0; y < dest_height; ++y)
            {
                for (int x = 0; x < dest_width; ++x)
                {
                    // Reads the source column-wise (index dest_height*x + y) while writing
                    // destination rows in order, and keeps only r, g and b, so dest_image needs
                    // dest_width*dest_height*3 bytes.
                    idx = dest_height * x + y;
                    Color32 c = src_image[idx];

                    dest_image[u++] = c.r;
                    dest_image[u++] = c.g;
                    dest_image[u++] = c.b;
                }
            }
        }

        public static bool SaveJPG(Texture2D source, string path)
        {
            if (null == source)
            {
                return false;
            }

            // Encodes the whole texture and overwrites any existing file at path; file errors are
            // thrown to the caller.
            System.IO.File.WriteAllBytes(path, source.EncodeToJPG());
            return true;
        }

        public static bool SavePNG(Texture2D source, string path)
        {
            if (null == source)
            {
                return false;
            }

            System.IO.File.WriteAllBytes(path, source.EncodeToPNG());
            return true;
        }

        public static Texture2D LoadRuntimeImage(string path)
        {
            if (false == System.IO.File.Exists(path))
            {
                return null;
            }

            byte[] colorBytes = System.IO.File.ReadAllBytes(path);
            // 64 is only a starting size; LoadImage decodes the PNG/JPG file and takes its size.
            Texture2D texture = new Texture2D(64, 64);

            texture.LoadImage(colorBytes);
            texture.Apply();

            return texture;
        }

        /// <summary>
        /// 가상화에 사용할 밉맵 레벨 찾기
        /// </summary>
        /// <param name="src_width"></param>
        /// <param name="target_width"></param>
        /// <returns></returns>
        public static int FindMipLevel(int src_width, int target_width)
        {
            int level = 0;

            while (true)
            {
                // Halves the width until it fits: 1024 toward 200 goes 512, 256, 128 and returns
                // 3. target_width must not be negative, since a width of 0 halves to 0 forever.
                if (src_width <= target_width)
                {
                    break;
                }

                src_width >>= 1;
                ++level;
            }

            return level;
        }

        #region miscell



        /// <summary>
        /// 이미지 회전 타입을 각도로 
        /// </summary>
        /// <param name="rot_type"></param>
        /// <returns></returns>
        public static float ToAngle(eImageOrientationType rot_type)
        {
            float angle = 0;

            // Both flip types match no case and return 0.
            switch (rot_type)
            {
                case eImageOrientationType.Angle0:
                    angle = 0;
                    break;
                case eImageOrientationType.Angle90:
                    angle = 90;
                    break;
                case eImageOrientationType.Angle180:
                    angle = 180;
                    break;
                case eImageOrientationType.Angle270:
                    angle = 270;
                    break;
            }

            return angle;
        }
        #endregion miscell
    }
}
