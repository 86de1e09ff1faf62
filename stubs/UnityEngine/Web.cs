// Stand-in for the game engine (not the engine): web requests over HttpClient, form data and a
// texture that encodes to a real PNG (nothing is rendered, so its pixels stay blank).
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net.Http;

namespace UnityEngine
{
	// The GET request is made when the routine that yields it runs it; that routine resumes in the
	// next frame.
	public class WWW : IEnumerator
	{
		static readonly HttpClient client = new HttpClient ();
		readonly string url;

		public WWW (string url)
		{
			this.url = url;
		}

		public string text { get; private set; }

		public string error { get; private set; }

		public static string EscapeURL (string s)
		{
			return Uri.EscapeDataString (s);
		}

		public object Current { get { return null; } }

		public bool MoveNext ()
		{
			if (text != null) return false;
			try {
				HttpResponseMessage answer = client.GetAsync (url).GetAwaiter ().GetResult ();
				text = answer.Content.ReadAsStringAsync ().GetAwaiter ().GetResult ();
				if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			} catch (Exception e) {
				text = "";
				error = e.GetBaseException ().Message;
			}
			return true;
		}

		public void Reset () { }
	}

	public class WWWForm
	{
		public string fileName;
		public byte[] data;

		public void AddBinaryData (string fieldName, byte[] contents, string fileName)
		{
			this.fileName = fileName;
			data = contents;
		}
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		readonly int width, height;

		public Texture2D (int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		// Nothing is rendered, so the pixels stay blank.
		public void ReadPixels (Rect source, int destX, int destY) { }

		public void Apply () { }

		// An 8-bit RGB PNG of the texture's size.
		public byte[] EncodeToPNG ()
		{
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian (header, 0, width);
			BigEndian (header, 4, height);
			header [8] = 8;
			header [9] = 2;
			Chunk (png, "IHDR", header);
			MemoryStream packed = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (packed, CompressionLevel.Optimal)) {
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write (row, 0, row.Length);
			}
			Chunk (png, "IDAT", packed.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static void BigEndian (byte[] buffer, int at, int value)
		{
			buffer [at] = (byte)(value >> 24);
			buffer [at + 1] = (byte)(value >> 16);
			buffer [at + 2] = (byte)(value >> 8);
			buffer [at + 3] = (byte)value;
		}

		static void Chunk (Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body [i] = (byte)type [i];
			data.CopyTo (body, 4);
			byte[] number = new byte[4];
			BigEndian (number, 0, data.Length);
			png.Write (number, 0, 4);
			png.Write (body, 0, body.Length);
			BigEndian (number, 0, (int)Crc32 (body));
			png.Write (number, 0, 4);
		}

		static uint Crc32 (byte[] bytes)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
	}
}
