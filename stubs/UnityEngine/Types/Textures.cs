// Stand-in for the Unity engine (UnityEngine): textures (a pixel array; PNG encode/decode), sprites, render textures.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    public class Texture2D : Texture
    {
        Color32[] px;
        public TextureFormat format;
        /// <summary>A blank 4x4 texture (what a placeholder asset is).</summary>
        public Texture2D() : this(4, 4) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.format = format; Reinitialize(width, height);
        }
        public bool Reinitialize(int width, int height)
        {
            w = Math.Max(0, width); h = Math.Max(0, height); px = new Color32[w * h];
            return true;
        }
        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            // Out-of-range coordinates are always clamped to the nearest edge here. Unity clamps
            // or repeats them by the texture's wrap mode, which is Repeat for a new texture.
            return px[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = c; }
        /// <summary>
        /// Does nothing, since pixels are read straight from the array. In Unity, Apply uploads the
        /// pixels set since the last call so that rendering sees them.
        /// </summary>
        public void Apply() { }
        /// <summary>No frame buffer is drawn: the read area comes out black, opaque.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.black);
        }

        static uint[] crcTable;
        static uint Crc(byte[] b, int off, int len)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; crcTable[n] = c; }
            }
            uint r = 0xFFFFFFFF;
            for (int i = off; i < off + len; i++) r = crcTable[(r ^ b[i]) & 0xFF] ^ (r >> 8);
            return r ^ 0xFFFFFFFF;
        }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[data.Length + 4];
            for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
            Array.Copy(data, 0, buf, 4, data.Length);
            s.Write(BE(data.Length)); s.Write(buf); s.Write(BE((int)Crc(buf, 0, buf.Length)));
        }
        static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static int RdBE(byte[] b, int o) => b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];

        /// <summary>A PNG (8-bit RGBA) of the pixels; Unity's rows run bottom-up, PNG's top-down.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { var c = px[y * w + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            // Colour type 6 (8-bit RGBA) is written whatever the texture's format. Unity leaves
            // the alpha channel out when encoding an RGB24 texture.
            var ihdr = new byte[13]; Array.Copy(BE(w), 0, ihdr, 0, 4); Array.Copy(BE(h), 0, ihdr, 4, 4); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        /// <summary>Reads a non-interlaced 8-bit PNG (grey, grey+alpha, RGB, RGBA); other data answers false.</summary>
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        /// <summary>
        /// markNonReadable is ignored, so the pixels stay readable after loading. In Unity, passing
        /// true releases the CPU copy once uploaded, and later pixel reads fail.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            // Unity also loads JPG data and PNGs of other kinds (palette, 16-bit, interlaced). All
            // of these answer false here and leave the texture unchanged.
            if (data == null || data.Length < 33 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            int pw = 0, ph = 0, ct = 0, ch = 0; var idat = new MemoryStream();
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = RdBE(data, p); string type = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                if (len < 0 || p + 12 + len > data.Length) return false;
                if (type == "IHDR")
                {
                    pw = RdBE(data, p + 8); ph = RdBE(data, p + 12); ct = data[p + 17];
                    if (data[p + 16] != 8 || data[p + 20] != 0) return false;
                    ch = ct == 0 ? 1 : ct == 4 ? 2 : ct == 2 ? 3 : ct == 6 ? 4 : 0;
                    if (ch == 0) return false;
                }
                else if (type == "IDAT") idat.Write(data, p + 8, len);
                else if (type == "IEND") break;
                p += 12 + len;
            }
            if (pw <= 0 || ph <= 0) return false;
            int stride = pw * ch; var rows = new byte[ph * (stride + 1)];
            try
            {
                idat.Position = 0;
                using var zs = new ZLibStream(idat, CompressionMode.Decompress);
                int got = 0, n; while (got < rows.Length && (n = zs.Read(rows, got, rows.Length - got)) > 0) got += n;
                if (got < rows.Length) return false;
            }
            catch (InvalidDataException) { return false; }
            var cur = new byte[stride]; var prev = new byte[stride];
            Reinitialize(pw, ph);
            for (int r = 0; r < ph; r++)
            {
                int f = rows[r * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0, v = rows[r * (stride + 1) + 1 + i];
                    int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                    int pred = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                    cur[i] = (byte)(v + pred);
                }
                int y = ph - 1 - r;
                for (int x = 0; x < pw; x++)
                {
                    int o = x * ch;
                    px[y * pw + x] = ch == 1 ? new Color32(cur[o], cur[o], cur[o], 255) : ch == 2 ? new Color32(cur[o], cur[o], cur[o], cur[o + 1])
                        : new Color32(cur[o], cur[o + 1], cur[o + 2], ch == 4 ? cur[o + 3] : (byte)255);
                }
                var t = prev; prev = cur; cur = t;
            }
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int depth;
        public RenderTexture() : this(256, 256, 24) { }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
        Texture2D tex;
        Rect r;
        /// <summary>A sprite made without Sprite.Create (a placeholder asset) shows a blank 4x4 texture.</summary>
        public Texture2D texture { get { if (tex == null) { tex = new Texture2D(); r = new Rect(0, 0, 4, 4); } return tex; } private set => tex = value; }
        public Rect rect { get { _ = texture; return r; } private set => r = value; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        /// <summary>pivot is given relative to the rect (0..1), as Unity takes it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }
}
