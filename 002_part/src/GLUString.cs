using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rich text: a list of GLUChar, each a character with an optional text style that applies from
/// that character on. The text form puts a style before the character it starts at, in the form
/// GLUTextStyle prints it: "&lt;font, size, style, color, underline&gt;" or "&lt;@name&gt;".
/// Also holds the tokenizer the library's text forms are read with (GetWord).
/// </summary>
public class GLUString
{
	private List<GLUChar> chars = new List<GLUChar>();

	public GLUString()
	{
	}

	public GLUString(GLUString source)
	{
		if (source != null) chars.AddRange(source.chars);
	}

	public GLUChar this[int index]
	{
		get { return chars[index]; }
		set { chars[index] = value; }
	}

	public int Length
	{
		get { return chars.Count; }
	}

	public bool Empty()
	{
		return chars.Count == 0;
	}

	public GLUString SubString(int start, int length)
	{
		GLUString s = new GLUString();
		s.chars.AddRange(chars.GetRange(start, length));
		return s;
	}

	public static GLUString operator +(GLUString s, char c)
	{
		GLUString r = new GLUString(s);
		r.chars.Add(new GLUChar(c, null));
		return r;
	}

	public static GLUString operator +(GLUString s, GLUChar c)
	{
		GLUString r = new GLUString(s);
		r.chars.Add(c);
		return r;
	}

	/// <summary>
	/// Reads the text form: a style tag sets the style of the character after it; a '&lt;' that
	/// does not start a readable style is kept as a character.
	/// </summary>
	public static implicit operator GLUString(string text)
	{
		GLUString s = new GLUString();
		if (text == null) return s;
		GLUTextStyle pending = null;
		int i = 0;
		while (i < text.Length)
		{
			char c = text[i];
			if (c == '<')
			{
				int e = text.IndexOf('>', i);
				if (e > i)
				{
					GLUTextStyle ts = null;
					try {
						ts = (GLUTextStyle)text.Substring(i, e - i + 1);
					} catch {
						ts = null;
					}
					if (ts != null)
					{
						pending = ts;
						i = e + 1;
						continue;
					}
				}
			}
			s.chars.Add(new GLUChar(c, pending));
			pending = null;
			i++;
		}
		return s;
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GLUChar c in chars)
		{
			if (c.style != null) sb.Append(c.style.ToString());
			sb.Append(c.character);
		}
		return sb.ToString();
	}

	public static void Destroy(GLUString s)
	{
		if (s != null) s.chars.Clear();
	}

	#region Tokenizer

	/// <summary>
	/// Reads a bracketed group "(...)" with its brackets, nested groups included.
	/// </summary>
	private static string ReadGroup(ref int pos, string s, char open, char close)
	{
		int start = pos;
		int depth = 0;
		while (pos < s.Length)
		{
			if (s[pos] == open) depth++;
			else if (s[pos] == close)
			{
				depth--;
				if (depth == 0)
				{
					pos++;
					break;
				}
			}
			pos++;
		}
		return s.Substring(start, pos - start);
	}

	/// <summary>
	/// Skips the leading characters in skip (and white space), then reads a word up to a character
	/// in delimiters. A word that starts with '(' (when '(' is not skipped) is a bracketed group
	/// read whole. Returns "" when there are no more words.
	/// </summary>
	private static string ReadWord(ref int pos, string s, string skip, string delimiters)
	{
		if (s == null) return "";
		while (pos < s.Length && (skip.IndexOf(s[pos]) >= 0 || char.IsWhiteSpace(s[pos]))) pos++;
		if (pos >= s.Length) return "";
		if (s[pos] == '(' && skip.IndexOf('(') < 0) return ReadGroup(ref pos, s, '(', ')');
		int start = pos;
		while (pos < s.Length && delimiters.IndexOf(s[pos]) < 0) pos++;
		return s.Substring(start, pos - start);
	}

	private static void Eat(ref int pos, string s, string chars)
	{
		while (pos < s.Length && chars.IndexOf(s[pos]) >= 0) pos++;
	}

	/// <summary>
	/// A word bounded by the characters of bounds, which are also skipped before it.
	/// </summary>
	public static string GetWord(ref int pos, string s, string bounds)
	{
		return ReadWord(ref pos, s, bounds, bounds);
	}

	/// <summary>
	/// A word bounded by the characters of bounds; the characters of eatEnd that follow it are
	/// consumed.
	/// </summary>
	public static string GetWord(ref int pos, string s, string bounds, string eatEnd)
	{
		string w = ReadWord(ref pos, s, bounds, bounds);
		if (s != null) Eat(ref pos, s, eatEnd);
		return w;
	}

	/// <summary>
	/// Skips the characters of skip, reads up to a character of delimiters or terminators, and
	/// consumes one terminator that ends the word.
	/// </summary>
	public static string GetWord(ref int pos, string s, string skip, string delimiters, string terminators)
	{
		string w = ReadWord(ref pos, s, skip, delimiters + terminators);
		if (s != null && pos < s.Length && terminators.IndexOf(s[pos]) >= 0) pos++;
		return w;
	}

	/// <summary>
	/// Like GetWord(pos, s, bounds, eatEnd), but a word that starts with open is the group up to
	/// its matching close, brackets included.
	/// </summary>
	public static string GetWord(ref int pos, string s, string bounds, char open, char close, string eatEnd)
	{
		if (s == null) return "";
		while (pos < s.Length && (bounds.IndexOf(s[pos]) >= 0 || char.IsWhiteSpace(s[pos]))) pos++;
		if (pos >= s.Length) return "";
		string w;
		if (s[pos] == open) w = ReadGroup(ref pos, s, open, close);
		else
		{
			int start = pos;
			while (pos < s.Length && bounds.IndexOf(s[pos]) < 0) pos++;
			w = s.Substring(start, pos - start);
		}
		Eat(ref pos, s, eatEnd);
		return w;
	}

	/// <summary>
	/// Reads "(key = value, key = value, ...)" into a dictionary.
	/// </summary>
	public static Dictionary<string, string> GetKeyValues(string text)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		int pos = 0;
		while (text != null && pos < text.Length)
		{
			string k = GetWord(ref pos, text, "( ,", " =", ")");
			string v = GetWord(ref pos, text, "= ,", " ,", ")");
			if (k == "") break;
			d[k.Trim()] = v;
		}
		return d;
	}

	#endregion
}
