using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The library's shared state and services: the current terminal and the screen terminal, type
/// lookup by the names XML uses, the library's coroutines (which honour its own waits), the mesh
/// and text builders, and the frame driver that runs the terminals and coroutines every frame.
/// </summary>
public static class GLU
{
	#region State

	private static GLUBaseTerminal _terminal = null;
	/// <summary>
	/// The terminal new controls go to and events are checked against.
	/// </summary>
	public static GLUBaseTerminal terminal
	{
		get { return _terminal; }
		set { _terminal = value; }
	}

	private static GLUTerminal _screen = null;
	/// <summary>
	/// The terminal drawn on the screen (made by a GLUInteractiveTerminal on a camera).
	/// </summary>
	public static GLUTerminal screen
	{
		get { return _screen; }
		set { _screen = value; }
	}

	public static GLUBaseTerminal hoveredTerminal = null;
	public static GLUBaseTerminal focusedTerminal = null;

	public static bool debug = false;
	/// <summary>
	/// Meshes are built only while this is on.
	/// </summary>
	public static bool meshGeneration = true;
	/// <summary>
	/// The phase of the text caret's blink.
	/// </summary>
	public static bool cursorVisible = true;
	public static int cursorWidth = 1;
	/// <summary>
	/// The line break kept in texts, and the character the Return key types (turned into a line
	/// break by editable texts).
	/// </summary>
	public static char returnChar = '\n';
	public static char newLineChar = '\r';
	/// <summary>
	/// The width of a space as a part of the character height.
	/// </summary>
	public static float spaceSizeCoefficient = 0.3f;
	/// <summary>
	/// Where style sheets and forms are saved in the editor.
	/// </summary>
	public static string resourcesPath = "Assets/Resources/";
	public static Rect viewport = new Rect(0, 0, Screen.width, Screen.height);
	public static GLUMaterialList materials = new GLUMaterialList();

	#endregion

	#region Types

	private static Dictionary<string, Type> types = new Dictionary<string, Type>();
	private static Dictionary<string, Type> typesByShortName = null;

	private static IEnumerable<Type> TypesOf(Assembly a)
	{
		try { return a.GetTypes(); }
		catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, delegate(Type t) { return t != null; }); }
	}

	/// <summary>
	/// The type of a name as XML writes it: a short class name (the library's and the engine's),
	/// a full name, or a full generic name such as Nullable`1[...]. Null when unknown.
	/// </summary>
	public static Type GetType(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		Type t;
		if (types.TryGetValue(name, out t)) return t;
		t = Type.GetType(name, false);
		if (t == null) t = typeof(GLU).Assembly.GetType(name, false);
		if (t == null)
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name, false);
				if (t != null) break;
			}
		if (t == null)
		{
			if (typesByShortName == null)
			{
				typesByShortName = new Dictionary<string, Type>();
				List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
				// The library's own types win over others of the same short name, then the
				// engine's.
				assemblies.Remove(typeof(GLU).Assembly);
				assemblies.Remove(typeof(Vector3).Assembly);
				assemblies.Insert(0, typeof(Vector3).Assembly);
				assemblies.Insert(0, typeof(GLU).Assembly);
				foreach (Assembly a in assemblies)
					foreach (Type at in TypesOf(a))
						if (at.IsPublic && !typesByShortName.ContainsKey(at.Name)) typesByShortName.Add(at.Name, at);
			}
			typesByShortName.TryGetValue(name, out t);
		}
		if (t != null) types[name] = t;
		return t;
	}

	public static bool IsOfType(Type t, Type baseType)
	{
		return t == baseType || t.IsSubclassOf(baseType);
	}

	#endregion

	#region Coroutines and the frame driver

	private static List<GLUCoroutine> coroutines = new List<GLUCoroutine>();
	private static List<GLUBaseTerminal> terminals = new List<GLUBaseTerminal>();
	private static GLURunner runner = null;

	/// <summary>
	/// Starts a routine: it runs at once up to its first yield, then once a frame. It waits on
	/// GLUWaitForSeconds (against GLUTime.time), GLUWaitForFixedUpdate (a frame), a WWW until done,
	/// a nested routine or another GLUCoroutine until it ends.
	/// </summary>
	public static GLUCoroutine StartCoroutine(IEnumerator routine)
	{
		GLUCoroutine c = new GLUCoroutine(routine);
		EnsureFrameDriver();
		if (c.Step()) coroutines.Add(c);
		return c;
	}

	public static void StopCoroutine(GLUCoroutine c)
	{
		if (c == null) return;
		c.Stop();
		coroutines.Remove(c);
	}

	public static void AddTerminal(GLUBaseTerminal t)
	{
		if (!terminals.Contains(t)) terminals.Add(t);
		EnsureFrameDriver();
	}

	public static void RemoveTerminal(GLUBaseTerminal t)
	{
		terminals.Remove(t);
		if (_terminal == t) _terminal = terminals.Count > 0 ? terminals[0] : null;
		if (_screen == t) _screen = null;
		if (hoveredTerminal == t) hoveredTerminal = null;
		if (focusedTerminal == t) focusedTerminal = null;
	}

	/// <summary>
	/// Makes sure an object in the scene runs GLU each frame (it is kept across scene loads).
	/// </summary>
	public static void EnsureFrameDriver()
	{
		if (runner != null) return;
		GameObject go = new GameObject("GLU");
		UnityEngine.Object.DontDestroyOnLoad(go);
		runner = go.AddComponent<GLURunner>();
	}

	/// <summary>
	/// One frame of the library: every enabled terminal reads its input and handles its controls
	/// (a terminal that takes the input leaves it intercepted for the ones after it), then the
	/// coroutines step, then the terminals draw.
	/// </summary>
	public static void Frame()
	{
		List<GLUBaseTerminal> ts = new List<GLUBaseTerminal>(terminals);
		ts.Sort(delegate(GLUBaseTerminal a, GLUBaseTerminal b) { return b.order.CompareTo(a.order); });
		bool intercepted = false;
		foreach (GLUBaseTerminal t in ts)
		{
			if (!t.enabled && t.freezeIfInactive) continue;
			GLUBaseTerminal current = _terminal;
			_terminal = t;
			try {
				intercepted |= t.Update(intercepted);
			} catch (Exception e) {
				GLUDebug.LogError(t + " Update failed: " + e);
			}
			_terminal = current;
		}
		foreach (GLUCoroutine c in coroutines.ToArray())
			if (!c.Step()) coroutines.Remove(c);
		// The terminals draw as the main camera renders, as they would after its render.
		Camera rendering = Camera.current;
		if (Camera.current == null) Camera.current = Camera.main;
		foreach (GLUBaseTerminal t in ts)
		{
			GLUBaseTerminal current = _terminal;
			_terminal = t;
			try {
				t.Render();
			} catch (Exception e) {
				GLUDebug.LogError(t + " Render failed: " + e);
			}
			_terminal = current;
		}
		Camera.current = rendering;
	}

	#endregion

	#region Meshes

	private static readonly Vector3 normal = new Vector3(0, 0, -1);

	/// <summary>
	/// The uv corners of a quad for a rotation: top left, top right, bottom right, bottom left.
	/// </summary>
	private static Vector2[] QuadUV(float u0, float v0, float u1, float v1, GLURotation rotation)
	{
		Vector2[] uv = new Vector2[] { new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0), new Vector2(u0, v0) };
		int turns = 0;
		switch (rotation)
		{
			case GLURotation.ccw90: turns = 1; break;
			case GLURotation.ccw180: turns = 2; break;
			case GLURotation.ccw270: turns = 3; break;
		}
		Vector2[] r = new Vector2[4];
		for (int i = 0; i < 4; i++) r[i] = uv[(i + turns) % 4];
		return r;
	}

	/// <summary>
	/// Adds a quad at x, y (from the top left, y down) of w by h, with the texture part u0..u1,
	/// v0..v1 turned by rotation. Mesh space has y up, so the quad lies below y = -y.
	/// </summary>
	public static void BoxMesh(GLUMesh m, float x, float y, float w, float h, float u0, float v0, float u1, float v1, GLURotation rotation)
	{
		if (w <= 0 || h <= 0) return;
		Vector2[] uv = QuadUV(u0, v0, u1, v1, rotation);
		int i0 = m.AddVertex(new Vector3(x, -y, 0), uv[0], normal);
		int i1 = m.AddVertex(new Vector3(x + w, -y, 0), uv[1], normal);
		int i2 = m.AddVertex(new Vector3(x + w, -y - h, 0), uv[2], normal);
		int i3 = m.AddVertex(new Vector3(x, -y - h, 0), uv[3], normal);
		m.AddTriangle(i0); m.AddTriangle(i1); m.AddTriangle(i2);
		m.AddTriangle(i0); m.AddTriangle(i2); m.AddTriangle(i3);
	}

	/// <summary>
	/// The cells of a box cut in nine: the border cells keep their texture size and the middle
	/// stretches. Each cell gives x, y, w, h, u0, v0, u1, v1.
	/// </summary>
	private static List<float[]> BorderedCells(float x, float y, float w, float h, int l, int r, int t, int b, int texW, int texH)
	{
		List<float[]> cells = new List<float[]>();
		// Borders wider than the box shrink to fit it.
		if (l + r > w) { float k = w / Mathf.Max(1, l + r); l = (int)(l * k); r = (int)(r * k); }
		if (t + b > h) { float k = h / Mathf.Max(1, t + b); t = (int)(t * k); b = (int)(b * k); }
		float[] xs = { x, x + l, x + w - r, x + w };
		float[] ys = { y, y + t, y + h - b, y + h };
		float tw = texW > 0 ? texW : Mathf.Max(1, w);
		float th = texH > 0 ? texH : Mathf.Max(1, h);
		float[] us = { 0, l / tw, 1 - r / tw, 1 };
		float[] vs = { 1, 1 - t / th, b / th, 0 };
		for (int j = 0; j < 3; j++)
			for (int i = 0; i < 3; i++)
				if (xs[i + 1] > xs[i] && ys[j + 1] > ys[j])
					cells.Add(new float[] { xs[i], ys[j], xs[i + 1] - xs[i], ys[j + 1] - ys[j], us[i], vs[j + 1], us[i + 1], vs[j] });
		return cells;
	}

	/// <summary>
	/// Adds a nine-cell box: borders l, r, t, b keep their size (in pixels of a texture of texW by
	/// texH) while the middle stretches.
	/// </summary>
	public static void GenerateBorderedBox(GLUMesh m, float x, float y, float w, float h, int l, int r, int t, int b, int texW, int texH, GLURotation rotation)
	{
		foreach (float[] c in BorderedCells(x, y, w, h, l, r, t, b, texW, texH))
			BoxMesh(m, c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], rotation);
	}

	/// <summary>
	/// Draws a nine-cell box at once, with the current material (immediate mode, y down from the
	/// top of the viewport).
	/// </summary>
	public static void DrawBorderedBox(int x, int y, int w, int h, int l, int r, int t, int b, int texW, int texH, GLURotation rotation)
	{
		GL.Begin(GL.QUADS);
		foreach (float[] c in BorderedCells(x, y, w, h, l, r, t, b, texW, texH))
		{
			Vector2[] uv = QuadUV(c[4], c[5], c[6], c[7], rotation);
			float top = viewport.height - c[1], bottom = viewport.height - c[1] - c[3];
			GL.TexCoord2(uv[0].x, uv[0].y); GL.Vertex3(c[0], top, 0);
			GL.TexCoord2(uv[1].x, uv[1].y); GL.Vertex3(c[0] + c[2], top, 0);
			GL.TexCoord2(uv[2].x, uv[2].y); GL.Vertex3(c[0] + c[2], bottom, 0);
			GL.TexCoord2(uv[3].x, uv[3].y); GL.Vertex3(c[0], bottom, 0);
		}
		GL.End();
	}

	#endregion

	#region Text

	private static GLUFontMipmap Mipmap(GLUFont font, int fontSize)
	{
		if (font == null) return null;
		GLUFontMipmap mip;
		if (font.mipmaps != null && font.mipmaps.TryGetValue(fontSize, out mip)) return mip;
		return null;
	}

	/// <summary>
	/// Adds the quad of one letter at x, y (top left, y down) and gives the pen's advance: the
	/// letter's advance plus extra. A letter the font lacks adds nothing and advances by nothing.
	/// </summary>
	public static int LetterMesh(GLUMesh m, int x, int y, GLUFont font, GLUFontMipmap mipmap, char c, FontStyle fontStyle, bool underline, float extra)
	{
		if (mipmap == null || mipmap.lettersByName == null) return 0;
		GLULetterInfo li;
		if (!mipmap.lettersByName.TryGetValue(c, out li)) return 0;
		GLUFontUVRect r = li.GetUVRect(fontStyle, underline);
		if (c != ' ')
		{
			// The letter stands on the row's base: its top is the character height less its own.
			float top = y + mipmap.charHeight - r.rHeight;
			BoxMesh(m, x, top, r.rWidth, r.rHeight, r.uMin, r.vMin, r.uMax, r.vMax, GLURotation.ccw0);
		}
		return Mathf.RoundToInt(r.rWidth + extra);
	}

	/// <summary>
	/// Adds the letters of text from firstChar on, in one row from x, y; extra widens every
	/// space (justified text). The row stops at a line break.
	/// </summary>
	public static void TextMesh(GLUMesh m, int x, int y, int w, int fontSize, GLUFont font, FontStyle fontStyle, bool underline, string text, int firstChar, float extra)
	{
		GLUFontMipmap mip = Mipmap(font, fontSize);
		if (mip == null || text == null) return;
		float px = x;
		for (int i = firstChar; i < text.Length; i++)
		{
			char c = text[i];
			if (c == returnChar || c == newLineChar) break;
			px += LetterMesh(m, Mathf.RoundToInt(px), y, font, mip, c, fontStyle, underline, c == ' ' ? extra : 0f);
		}
	}

	/// <summary>
	/// The size of a text in a font: the widest line (sum of the advances) by the lines times the
	/// character height. Zero when the font has no such size.
	/// </summary>
	public static Vector2 CalculateTextSize(int fontSize, GLUFont font, FontStyle fontStyle, bool underline, string text, int firstChar = 0)
	{
		GLUFontMipmap mip = Mipmap(font, fontSize);
		if (mip == null || text == null) return Vector2.zero;
		float w = 0, lineW = 0;
		int lines = 1;
		for (int i = firstChar; i < text.Length; i++)
		{
			char c = text[i];
			if (c == returnChar || c == newLineChar)
			{
				w = Mathf.Max(w, lineW);
				lineW = 0;
				lines++;
				continue;
			}
			GLULetterInfo li;
			if (mip.lettersByName.TryGetValue(c, out li)) lineW += li.GetUVRect(fontStyle, underline).rWidth;
		}
		w = Mathf.Max(w, lineW);
		return new Vector2(Mathf.RoundToInt(w), lines * mip.charHeight);
	}

	/// <summary>
	/// A copy of a texture at another size, each pixel taken from the nearest source pixel.
	/// </summary>
	public static Texture2D SmartScaleTexture(Texture2D source, int width, int height)
	{
		Texture2D r = new Texture2D(width, height, TextureFormat.ARGB32, false);
		Color32[] src = source.GetPixels32();
		Color32[] dst = new Color32[width * height];
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
			{
				int sx = Mathf.Min(source.width - 1, x * source.width / Mathf.Max(1, width));
				int sy = Mathf.Min(source.height - 1, y * source.height / Mathf.Max(1, height));
				if (src.Length > 0) dst[y * width + x] = src[sy * source.width + sx];
			}
		r.SetPixels32(dst);
		r.Apply();
		return r;
	}

	#endregion
}

/// <summary>
/// The object GLU keeps in the scene to run its frame (GLU.Frame) from the engine's frame loop.
/// </summary>
public class GLURunner : MonoBehaviour
{
	void Update()
	{
		GLU.Frame();
	}
}
