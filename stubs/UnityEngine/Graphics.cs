// Stand-in for Unity's cameras and textures (UnityEngine): a Camera renders only its backgroundColor into
// its targetTexture, ReadPixels copies from RenderTexture.active, and EncodeToEXR writes a real, minimal
// scanline OpenEXR file (channels A, B, G, R): 32-bit floats uncompressed for OutputAsFloat, half floats
// in ZIP blocks of 16 lines for CompressZIP.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Unity's TextureFormat has many members with their own values; this stub has only RGBAFloat,
    /// and no code here reads it.
    /// </summary>
    public enum TextureFormat { RGBAFloat = 20 }

    public class Texture : Object
    {
        internal Color[] pixels;
        public int width { get; }
        public int height { get; }

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            loaded.Add(this);
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored here, whereas Unity gives the texture a depth buffer of
        /// that many bits; Render in this stub fills only colours, so depth makes no difference.
        /// </summary>
        public RenderTexture(int width, int height, int depth) : base(width, height) { }

        public static RenderTexture active { get; set; }
    }

    public class Camera : Component
    {
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>The stand-in sees no objects: the whole target takes the background colour.</summary>
        public void Render()
        {
            if (targetTexture != null)
                Array.Fill(targetTexture.pixels, backgroundColor);
        }
    }

    public class Texture2D : Texture
    {
        [Flags]
        public enum EXRFlags { None = 0, OutputAsFloat = 1, CompressZIP = 2 }

        /// <summary>
        /// The format and mipChain arguments are ignored. Every texture here holds one float Color
        /// per pixel and has no mip levels, whereas Unity allocates the storage of the format it is
        /// given and, when mipChain is true, a chain of mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        /// <summary>Copies the source rectangle of RenderTexture.active; row 0 is the bottom row, as in Unity.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
        }

        /// <summary>
        /// The body is empty. Unity uploads the changed pixels to the GPU here; this stub has no
        /// GPU copy, and EncodeToEXR reads the pixel array directly.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToEXR(EXRFlags flags)
        {
            bool asFloat = (flags & EXRFlags.OutputAsFloat) != 0, zip = (flags & EXRFlags.CompressZIP) != 0;
            int linesPerChunk = zip ? 16 : 1;
            MemoryStream file = new MemoryStream();
            BinaryWriter header = new BinaryWriter(file);
            header.Write(20000630);
            header.Write(2);
            Attribute(header, "channels", "chlist", w =>
            {
                foreach (string channel in new[] { "A", "B", "G", "R" })
                {
                    Text(w, channel);
                    w.Write(asFloat ? 2 : 1);
                    w.Write(0);
                    w.Write(1);
                    w.Write(1);
                }
                w.Write((byte)0);
            });
            Attribute(header, "compression", "compression", w => w.Write((byte)(zip ? 3 : 0)));
            foreach (string window in new[] { "dataWindow", "displayWindow" })
                Attribute(header, window, "box2i", w => { w.Write(0); w.Write(0); w.Write(width - 1); w.Write(height - 1); });
            Attribute(header, "lineOrder", "lineOrder", w => w.Write((byte)0));
            Attribute(header, "pixelAspectRatio", "float", w => w.Write(1f));
            Attribute(header, "screenWindowCenter", "v2f", w => { w.Write(0f); w.Write(0f); });
            Attribute(header, "screenWindowWidth", "float", w => w.Write(1f));
            header.Write((byte)0);

            List<byte[]> chunks = new List<byte[]>();
            for (int first = 0; first < height; first += linesPerChunk)
            {
                MemoryStream lines = new MemoryStream();
                BinaryWriter data = new BinaryWriter(lines);
                for (int y = first; y < Math.Min(first + linesPerChunk, height); y++)
                    foreach (Func<Color, float> channel in new Func<Color, float>[] { c => c.a, c => c.b, c => c.g, c => c.r })
                        for (int x = 0; x < width; x++)
                        {
                            float value = channel(pixels[(height - 1 - y) * width + x]);
                            if (asFloat) data.Write(value); else data.Write((Half)value);
                        }
                chunks.Add(zip ? Zip(lines.ToArray()) : lines.ToArray());
            }
            long offset = file.Length + 8L * chunks.Count;
            foreach (byte[] chunk in chunks)
            {
                header.Write(offset);
                offset += 8 + chunk.Length;
            }
            for (int i = 0; i < chunks.Count; i++)
            {
                header.Write(i * linesPerChunk);
                header.Write(chunks[i].Length);
                header.Write(chunks[i]);
            }
            return file.ToArray();
        }

        static void Attribute(BinaryWriter header, string name, string type, Action<BinaryWriter> value)
        {
            MemoryStream bytes = new MemoryStream();
            value(new BinaryWriter(bytes));
            Text(header, name);
            Text(header, type);
            header.Write((int)bytes.Length);
            header.Write(bytes.ToArray());
        }

        static void Text(BinaryWriter w, string text)
        {
            foreach (char c in text)
                w.Write((byte)c);
            w.Write((byte)0);
        }

        /// <summary>OpenEXR's ZIP block: even bytes then odd bytes, each byte as its difference to the one before, then zlib.</summary>
        static byte[] Zip(byte[] raw)
        {
            byte[] split = new byte[raw.Length];
            int half = (raw.Length + 1) / 2;
            for (int i = 0; i < raw.Length; i++)
                split[(i % 2 == 0 ? 0 : half) + i / 2] = raw[i];
            for (int i = split.Length - 1; i > 0; i--)
                split[i] = (byte)(split[i] - split[i - 1] + 128);
            MemoryStream packed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal))
                zlib.Write(split);
            byte[] result = packed.ToArray();
            return result.Length < raw.Length ? result : raw;
        }
    }
}
