// Stand-in for the parts of the Unity engine (UnityEngine) that only the GUI library (002_part)
// calls: meshes and their filters and colliders (a raycast meets the triangles), render textures,
// texture pixels, immediate-mode GL and Graphics.DrawMeshNow, GUI events, the touch-screen
// keyboard, WWW, the copy buffer and the texture, font and wrap enums. It keeps data and draws
// nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	/// <summary>Vertex data, kept as given.</summary>
	public partial class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = value ?? new Vector3[0]; } }
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int vertexCount { get { return _vertices.Length; } }

		public void Clear()
		{
			_vertices = new Vector3[0]; uv = new Vector2[0]; normals = new Vector3[0]; triangles = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void RecalculateNormals()
		{
			normals = new Vector3[_vertices.Length];
			for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.back;
		}
	}

	public partial class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public partial class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		/// <summary>The nearest triangle of the mesh (either side) that the ray meets; the hit's
		/// textureCoord is the mesh's uv there.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.vertices;
			int[] t = sharedMesh.triangles;
			Vector2[] uv = sharedMesh.uv;
			Matrix4x4 m = transform.localToWorldMatrix;
			bool found = false;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = m.MultiplyPoint3x4(v[t[i]]), e1 = m.MultiplyPoint3x4(v[t[i + 1]]) - a, e2 = m.MultiplyPoint3x4(v[t[i + 2]]) - a;
				Vector3 p = Vector3.Cross(ray.direction, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
				float det = Vector3.Dot(e1, p);
				if (Math.Abs(det) < 1e-9f) continue;
				float b1 = Vector3.Dot(s, p) / det, b2 = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
				if (b1 < 0 || b2 < 0 || b1 + b2 > 1 || d < 0 || d > maxDistance || found && d >= hit.distance) continue;
				hit.point = ray.GetPoint(d); hit.distance = d; hit.collider = this; found = true;
				if (uv.Length == v.Length) hit.textureCoord = (1 - b1 - b2) * uv[t[i]] + b1 * uv[t[i + 1]] + b2 * uv[t[i + 2]];
			}
			return found;
		}
	}

	public partial class Texture
	{
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	/// <summary>Pixels are kept (a blank placeholder is transparent black) and can be read back or
	/// written as PNG.</summary>
	public partial class Texture2D
	{
		private Color32[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		private Color32[] Pixels()
		{
			if (pixels == null || pixels.Length != width * height) pixels = new Color32[width * height];
			return pixels;
		}

		public Color32[] GetPixels32() { return (Color32[])Pixels().Clone(); }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, Pixels(), Math.Min(colors.Length, width * height)); }
		public void Apply() { }

		/// <summary>Reads the active render target: nothing is drawn, so the pixels become blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color32[] p = Pixels();
			for (int i = 0; i < p.Length; i++) p[i] = new Color32(0, 0, 0, 0);
		}

		/// <summary>An 8-bit RGBA PNG of the pixels, bottom row last.</summary>
		public byte[] EncodeToPNG()
		{
			Color32[] p = Pixels();
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { Color32 c = p[y * width + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteBE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteBE(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			WriteBE(c, 0, crc ^ 0xffffffff);
			s.Write(c, 0, 4);
		}
	}

	public partial class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width; this.height = height;
		}

		public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) { return new RenderTexture(width, height, depth, format); }
		public static void ReleaseTemporary(RenderTexture temp) { temp.Release(); }
		public void Release() { }
	}

	public partial class Material
	{
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		public int passCount { get { return 1; } }
		public bool SetPass(int pass) { return pass == 0; }
	}

	/// <summary>Immediate-mode drawing: calls are accepted and nothing is drawn; the matrix stack
	/// is kept so pushes and pops stay balanced.</summary>
	public static partial class GL
	{
		public const int QUADS = 7;
		private static int depth;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void PushMatrix() { depth++; }
		public static void PopMatrix() { if (depth > 0) depth--; }
		public static void LoadPixelMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void TexCoord2(float x, float y) { }
	}

	public static partial class Graphics
	{
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix, int materialIndex) { }
	}

	public enum EventType { KeyDown = 4, KeyUp = 5, keyDown = 4, keyUp = 5 }

	/// <summary>The GUI event being handled; there is none outside OnGUI, which nothing calls here.</summary>
	public partial class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
	}

	/// <summary>The on-screen keyboard: it opens with a text and is done when the host says so.</summary>
	public partial class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool done { get; set; }
		public bool active { get; set; }
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text, active = true }; }
	}

	public static partial class GUIUtility
	{
		public static string systemCopyBuffer = "";
	}

	/// <summary>Downloads are local only: a file path or a file:// address is read at once; any
	/// other address logs an error and gives no text, as with no network.</summary>
	public partial class WWW
	{
		public string text = "";
		public bool isDone = true;

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (url.Contains("://") && !url.StartsWith("file://")) { Debug.LogError("WWW: no network in the stand-in: " + url); return; }
			try { text = File.ReadAllText(path); }
			catch (Exception e) { Debug.LogError("WWW: " + e.Message); }
		}
	}
}
