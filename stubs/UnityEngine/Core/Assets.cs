// Stand-in for UnityEngine's asset types TextAsset, Texture, Texture2D, Sprite, AudioClip and Font (the Unity
// engine is not available here): they hold their data and sizes; nothing is drawn or heard.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;

		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// The format and mipmap arguments are ignored and the pixels are always kept as Color32,
		/// unlike Unity, which stores the format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		void Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }

		/// <summary>
		/// A point outside the texture is dropped here, whereas Unity clamps or repeats it
		/// according to the texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		/// <summary>
		/// Does nothing, since SetPixel already writes to the kept pixels; in Unity, changes reach
		/// the GPU only through Apply.
		/// </summary>
		public void Apply() { }
		// Reads the screen, which here is always blank (black).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++) for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		// Takes the size from a PNG or JPEG header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') { w = BigEndian(data, 16, 4); h = BigEndian(data, 20, 4); }
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8) {
				for (int i = 2; i + 9 < data.Length; i += 2 + BigEndian(data, i + 2, 2)) {
					if (data[i] != 0xFF) break;
					if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { h = BigEndian(data, i + 5, 2); w = BigEndian(data, i + 7, 2); break; }
				}
			}
			if (w <= 0 || h <= 0) return false;
			Resize(w, h);
			return true;
		}
		static int BigEndian(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | d[at + i]; return v; }

		// An 8-bit RGBA PNG of the pixels.
		public byte[] EncodeToPNG()
		{
			// Alpha is written even for an RGB24 texture, whereas Unity leaves the alpha channel
			// out of such a texture's PNG.
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				var row = new byte[1 + width * 4];
				for (int y = height - 1; y >= 0; y--) {
					for (int x = 0; x < width; x++) {
						Color32 c = pixels[y * width + x];
						row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			Put(header, 0, (uint)width); Put(header, 4, (uint)height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			Put(b, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ crc >> 1 : crc >> 1;
			}
			Put(b, 8 + data.Length, ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			// The rect, pivot and pixels-per-unit are dropped and the sprite holds no texture;
			// only the texture's name is kept.
			return new Sprite { name = texture == null ? "" : texture.name };
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}

		// The length comes from a WAV header; other formats are not decoded and get length 0.
		internal static AudioClip FromFile(string name, byte[] d)
		{
			if (d.Length >= 44 && Encoding.ASCII.GetString(d, 0, 4) == "RIFF" && Encoding.ASCII.GetString(d, 8, 4) == "WAVE") {
				int ch = 1, rate = 44100, bits = 16;
				for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4) + (BitConverter.ToInt32(d, i + 4) & 1)) {
					string id = Encoding.ASCII.GetString(d, i, 4);
					int size = BitConverter.ToInt32(d, i + 4);
					if (id == "fmt ") { ch = BitConverter.ToInt16(d, i + 10); rate = BitConverter.ToInt32(d, i + 12); bits = BitConverter.ToInt16(d, i + 22); }
					if (id == "data") return Create(name, Math.Min(size, d.Length - i - 8) / Math.Max(1, ch * bits / 8), ch, rate, false);
				}
			}
			return new AudioClip { name = name };
		}
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}
}
