// Stand-in for UnityEngine.Texture2D: an image held as pixels in memory; it can be read, written and encoded to PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] pixels = new Color[0];

		Texture2D() { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		/// <summary>
		/// The mipmap argument is ignored in this stub and no mip levels are kept, unlike Unity,
		/// which builds a mip chain for the texture when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width;
			base.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		public TextureFormat format { get; private set; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (x + i < width && y + j < height)
						block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return block;
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

		/// <summary>
		/// Both Apply overloads do nothing in this stub, since the pixels live only in memory; in
		/// Unity, Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		public void Apply(bool updateMipmaps) { }

		// Reads the active render target; nothing is rendered here, so the pixels read are clear.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int j = 0; j < (int)source.height && destY + j < height; j++)
				for (int i = 0; i < (int)source.width && destX + i < width; i++)
					pixels[(destY + j) * width + destX + i] = new Color(0f, 0f, 0f, 0f);
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float v in new[] { c.r, c.g, c.b, c.a })
						raw.WriteByte((byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f));
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				raw.WriteTo(z);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			PutInt(header, 0, width);
			PutInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] b = new byte[body.Length + 12];
			PutInt(b, 0, body.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			body.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			PutInt(b, b.Length - 4, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}
}
