// Stand-in for Unity's Texture and Texture2D: pixels kept in memory (row 0 at the bottom, as in Unity),
// LoadImage decoding PNG files (8-bit grey, RGB, palette, grey+alpha or RGBA, non-interlaced, inflated
// with ZLibStream), and ReadPixels reading a blank frame (transparent black: nothing is drawn here).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        int m_Width, m_Height;
        Color32[] m_Pixels;
        // RGB24 keeps every pixel opaque.
        bool m_Opaque;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored here and only one level of pixels is kept, whereas Unity builds mip
        /// levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0)
                throw new UnityException("Failed to create texture because of invalid parameters.");
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
            m_Opaque = textureFormat == TextureFormat.RGB24;
            for (int i = 0; m_Opaque && i < m_Pixels.Length; i++)
                m_Pixels[i].a = 255;
        }

        public override int width { get { return m_Width; } set { throw new UnityException("not implemented"); } }
        public override int height { get { return m_Height; } set { throw new UnityException("not implemented"); } }

        Color32 Store(Color c)
        {
            Color32 c32 = c;
            if (m_Opaque)
                c32.a = 255;
            return c32;
        }

        // Coordinates outside the texture are clamped to its edge.
        public Color GetPixel(int x, int y)
        {
            // This stub always clamps, whereas Unity clamps or repeats by the texture's wrapMode,
            // which is repeat by default.
            return m_Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
                m_Pixels[y * m_Width + x] = Store(color);
        }

        // Row by row from the bottom, as in Unity.
        public Color[] GetPixels()
        {
            return Array.ConvertAll(m_Pixels, c => (Color)c);
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < m_Pixels.Length; i++)
                m_Pixels[i] = Store(colors[i]);
        }

        // Nothing to upload: the pixels are the texture.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        // Copies the screen area source to (destX, destY). Nothing is drawn here, so the screen is a
        // blank frame: transparent black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    if (sx >= 0 && sx < Screen.width && sy >= 0 && sy < Screen.height)
                        SetPixel(destX + i, destY + j, Color.clear);
                }
        }

        // Takes the PNG's size and pixels; false when the data is not a PNG this can read.
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            Color32[] pixels;
            int w, h;
            bool alpha;
            try
            {
                // JPG data returns false here, whereas Unity's LoadImage reads JPG as well as PNG;
                // markNonReadable is ignored, so the pixels stay readable.
                pixels = Png.Decode(data, out w, out h, out alpha);
            }
            catch (Exception e) when (e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                return false;
            }
            m_Pixels = pixels;
            m_Width = w;
            m_Height = h;
            m_Opaque = !alpha;
            return true;
        }
    }

    // The PNG reader behind LoadImage.
    static class Png
    {
        static uint BigEndian(byte[] d, int at)
        {
            return (uint)(d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]);
        }

        // Pixels bottom row first.
        internal static Color32[] Decode(byte[] data, out int width, out int height, out bool alpha)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            for (int i = 0; i < 8; i++)
                if (data[i] != signature[i])
                    throw new InvalidDataException("not a PNG");
            width = height = 0;
            int depth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, paletteAlpha = null;
            var idat = new MemoryStream();
            for (int at = 8; at + 8 <= data.Length;)
            {
                int length = (int)BigEndian(data, at);
                string type = System.Text.Encoding.ASCII.GetString(data, at + 4, 4);
                int body = at + 8;
                if (type == "IHDR")
                {
                    width = (int)BigEndian(data, body);
                    height = (int)BigEndian(data, body + 4);
                    depth = data[body + 8];
                    colorType = data[body + 9];
                    interlace = data[body + 12];
                }
                else if (type == "PLTE")
                    palette = data.AsSpan(body, length).ToArray();
                else if (type == "tRNS")
                    paletteAlpha = data.AsSpan(body, length).ToArray();
                else if (type == "IDAT")
                    idat.Write(data, body, length);
                else if (type == "IEND")
                    break;
                at = body + length + 4;
            }
            if (depth != 8 || interlace != 0)
                throw new InvalidDataException("only 8-bit non-interlaced PNGs are read");
            int channels = colorType switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => throw new InvalidDataException("bad colour type") };
            alpha = colorType == 4 || colorType == 6 || (colorType == 3 && paletteAlpha != null);

            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                z.CopyTo(raw);
            byte[] bytes = raw.ToArray();

            int stride = width * channels;
            var rows = new byte[height][];
            byte[] previous = new byte[stride];
            for (int y = 0; y < height; y++)
            {
                int start = y * (stride + 1);
                byte filter = bytes[start];
                byte[] row = new byte[stride];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? row[i - channels] : 0;
                    int b = previous[i];
                    int c = i >= channels ? previous[i - channels] : 0;
                    int x = bytes[start + 1 + i];
                    row[i] = (byte)(filter switch
                    {
                        0 => x,
                        1 => x + a,
                        2 => x + b,
                        3 => x + (a + b) / 2,
                        4 => x + Paeth(a, b, c),
                        _ => throw new InvalidDataException("bad filter")
                    });
                }
                rows[y] = row;
                previous = row;
            }

            var pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                byte[] row = rows[height - 1 - y];
                for (int x = 0; x < width; x++)
                {
                    int p = x * channels;
                    Color32 c;
                    switch (colorType)
                    {
                        case 0: c = new Color32(row[p], row[p], row[p], 255); break;
                        case 2: c = new Color32(row[p], row[p + 1], row[p + 2], 255); break;
                        case 3:
                            int k = row[p];
                            byte pa = paletteAlpha != null && k < paletteAlpha.Length ? paletteAlpha[k] : (byte)255;
                            c = new Color32(palette[3 * k], palette[3 * k + 1], palette[3 * k + 2], pa);
                            break;
                        case 4: c = new Color32(row[p], row[p], row[p], row[p + 1]); break;
                        default: c = new Color32(row[p], row[p + 1], row[p + 2], row[p + 3]); break;
                    }
                    pixels[y * width + x] = c;
                }
            }
            return pixels;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
