// Stand-in for the Unity engine: textures, materials, shaders, meshes and sound clips, with no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {

	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat {
		ARGB32 = 5
	}

	// Holds the size and, once an image is loaded, the image file's bytes; no pixels are kept.
	public class Texture2D : Texture {
		byte[] png;

		public Texture2D() {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}

		// Takes a PNG: the texture gets the image's size from its header. Other data is refused
		// and leaves the texture as it was.
		public bool LoadImage(byte[] data) {
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
				return false;
			for (int i = 0; i < signature.Length; i++) {
				if (data[i] != signature[i])
					return false;
			}
			width = ReadInt(data, 16);
			height = ReadInt(data, 20);
			png = (byte[])data.Clone();
			return true;
		}

		public void Apply() {
		}

		// The loaded image's bytes, or a blank (transparent) PNG of the texture's size.
		public byte[] EncodeToPNG() {
			if (png != null)
				return (byte[])png.Clone();
			int w = Math.Max(1, width);
			int h = Math.Max(1, height);
			byte[] header = new byte[13];
			WriteInt(header, 0, w);
			WriteInt(header, 4, h);
			header[8] = 8; // bits per sample
			header[9] = 6; // RGBA
			byte[] rows = new byte[h * (1 + w * 4)]; // each row: filter 0, then zero pixels
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
				zlib.Write(rows, 0, rows.Length);
			MemoryStream file = new MemoryStream();
			file.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			WriteChunk(file, "IHDR", header);
			WriteChunk(file, "IDAT", pixels.ToArray());
			WriteChunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static int ReadInt(byte[] data, int at) {
			return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
		}

		static void WriteInt(byte[] data, int at, int value) {
			data[at] = (byte)(value >> 24);
			data[at + 1] = (byte)(value >> 16);
			data[at + 2] = (byte)(value >> 8);
			data[at + 3] = (byte)value;
		}

		static void WriteChunk(Stream file, string type, byte[] body) {
			byte[] chunk = new byte[8 + body.Length + 4];
			WriteInt(chunk, 0, body.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			Array.Copy(body, 0, chunk, 8, body.Length);
			WriteInt(chunk, 8 + body.Length, (int)Crc32(chunk, 4, 4 + body.Length));
			file.Write(chunk, 0, chunk.Length);
		}

		static uint Crc32(byte[] data, int start, int count) {
			uint crc = 0xFFFFFFFF;
			for (int i = start; i < start + count; i++) {
				crc ^= data[i];
				for (int bit = 0; bit < 8; bit++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
	}

	public class RenderTexture : Texture {
	}

	// One shader object a name, as Unity shares them; every shader draws in the geometry queue.
	public class Shader : Object {
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public int renderQueue { get { return 2000; } }

		public static Shader Find(string name) {
			Shader shader;
			if (!found.TryGetValue(name, out shader)) {
				shader = new Shader();
				shader.name = name;
				found[name] = shader;
			}
			return shader;
		}

		// Global shader values only matter to a renderer.
		public static void SetGlobalMatrix(string name, Matrix4x4 value) {
		}

		public static void SetGlobalTexture(string name, Texture value) {
		}
	}

	public class Material : Object {
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public int renderQueue = 2000;
		public Shader shader;

		// A blank material, as Resources.Load makes for art: it has a default shader.
		public Material() {
			shader = Shader.Find("Diffuse");
		}

		public Material(Shader shader) {
			this.shader = shader;
		}

		// A copy with the source's values, as Unity makes for each renderer's own material.
		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
			shader = source.shader;
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Texture mainTexture {
			get {
				Texture texture;
				textures.TryGetValue("_MainTex", out texture);
				return texture;
			}
			set { textures["_MainTex"] = value; }
		}

		public Vector2 mainTextureOffset {
			get {
				Vector2 offset;
				offsets.TryGetValue("_MainTex", out offset);
				return offset;
			}
			set { offsets["_MainTex"] = value; }
		}

		public void SetTexture(string propertyName, Texture texture) {
			textures[propertyName] = texture;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
		}
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		// One sub-mesh, holding all the triangles.
		public int subMeshCount { get { return 1; } }

		public int[] GetTriangles(int submesh) {
			return (int[])triangles.Clone();
		}
	}

	public class AudioClip : Object {
	}

	public static class Graphics {
		// Nothing is drawn.
		public static void Blit(Texture source, RenderTexture dest, Material mat) {
		}
	}

	public static class RenderSettings {
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
	}
}
