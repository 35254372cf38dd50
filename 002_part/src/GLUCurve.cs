/*
 * Keyframe curve that returns a value for any time by interpolating between the two keys around
 * it. Keys are kept sorted by time, and KeysChanged re-sorts them and drops the cached lookup.
 * Times past either end are clamped to the end key or wrapped with Loop. ToString and the string
 * constructor share one text form: the pre wrap mode, the post wrap mode, then each key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class GLUCurve
{
	public WrapMode preWrapMode;
	public WrapMode postWrapMode;
	
	/// <summary>
	/// Index of the key last returned by KeyByTime, with its key in currentKey; -1 means nothing is
	/// cached.
	/// </summary>
	int currentIndex = -1;
	GLUCurveKey currentKey;
	
	public void AddKey(float time, float value)
	{
		Insert( new GLUCurveKey(time, value, Vector3.zero, Vector3.zero, GLUTangentMode.Linear));
	}
	
	/// <summary>
	/// Public list: after editing it directly, call KeysChanged so the order and the cache stay
	/// valid.
	/// </summary>
	public List<GLUCurveKey> keys = new List<GLUCurveKey>();
	
	public GLUCurve(params GLUCurveKey[] keys)
	{
		this.keys.AddRange(keys);
		KeysChanged();
	}
	
	/// <summary>
	/// Expects "pre, post, key, key, ..." with wrap modes as integers and keys in parentheses. A
	/// parse error is logged, and keys read before it stay in the curve.
	/// </summary>
	public GLUCurve(string text)
	{
		try
		{
			int ptr = 0;
			string s;
			s = GLUString.GetWord(ref ptr, text, ", ", "");
			preWrapMode = (WrapMode)int.Parse(s);
			s = GLUString.GetWord(ref ptr, text, ", ", "");
			postWrapMode = (WrapMode)int.Parse(s);
			// Reads one parenthesised key per pass and stops at the first empty word.
			do
			{	s = GLUString.GetWord(ref ptr, text, ", ", '(', ')', "");
				if (s != "")
					keys.Add( new GLUCurveKey( s ));
			} while (s != "");
		}
		catch (Exception e)
		{
			GLUDebug.LogError("Cannot deserialize curve : string = "+ text +" "+e.Message+" "+e.StackTrace);
		}
	}

	static int KeyTimeComparer(GLUCurveKey a, GLUCurveKey b)
	{
		if (a.time > b.time)
			return 1;
		else
			if (a.time < b.time)
				return -1;
			else
				return 0;
	}
	
	public void KeysChanged()
	{
		currentIndex = -1;
		keys.Sort( KeyTimeComparer );
	}
	
	/// <summary>
	/// Cubic Bezier with r = 1 - t; t = 0 returns s and t = 1 returns e, while st and et only pull
	/// the curve between them.
	/// </summary>
	static Vector2 CubeBezier(Vector2 s, Vector2 st, Vector2 e, Vector2 et, float t)
	{
		 
		float r = 1f - t;
    	float tt = r * t;
    	return r * r * r * s + 3f * r * tt * st + 3f * tt * t * et + t * t * t * e; 
	}
	
	static Vector2 Linear(Vector2 s, Vector2 e, float t)
	{
		return Vector2.Lerp(s,e,t);
	}
	
	public void Clear()
	{
		currentIndex = -1;
		keys.Clear();
	}
	
	/// <summary>
	/// A Linear mode on either key forces a straight line. The tangents are offsets, so they are
	/// added to the key positions to get Bezier control points. The fraction is the share of the
	/// gap covered: keys at 1 and 3 with time 2 give 0.5.
	/// </summary>
	public static float GetValue(float time, GLUCurveKey start, GLUCurveKey end)
	{
		Vector2 r;
		
		if (start.tangentMode == GLUTangentMode.Linear || end.tangentMode == GLUTangentMode.Linear)
			r= Linear(start.timeValue, end.timeValue, (time - start.time) / (end.time - start.time));
		else
			r= CubeBezier(start.timeValue, start.outTangent + start.timeValue,
					end.timeValue, end.inTangent +end.timeValue, 
					(time - start.time) / (end.time - start.time));

		return r.y;
	}
	
	public void Insert(GLUCurveKey key)
	{
		keys.Add(key);
		
		KeysChanged();
	}
	
	static float searchTime = 0f;
	
	static bool KeyByTimeSearchDelegate(GLUCurveKey key)
	{
		return key.time >= searchTime;
	}
	
	/// <summary>
	/// Returns the first key whose time is at least the given time, or -1 if time is past every
	/// key. The cached index is reused when it still brackets the time, which suits calls with
	/// slowly changing times.
	/// </summary>
	public int KeyByTime(float time)
	{
		
	
		if (currentIndex >= 0)
		if (currentKey.time >= time)
		if (currentIndex == 0 || (currentIndex > 0 && keys[currentIndex - 1].time <= time))
			return currentIndex;
		
		for (int index = 0; index < keys.Count; index++)
		{	
			if (keys[index].time >= time)
			{   currentKey = keys[ index ];
				currentIndex = index;
				return index;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// With two or more keys, times outside the key range are clamped or looped, then bracketed by
	/// KeyByTime. One key is returned as a constant.
	/// </summary>
	public float GetValue(float time)
	{	int index;
		
		if (keys.Count > 1)
		{	float range = keys[keys.Count - 1].time - keys[0].time;
			
			if (time > keys[keys.Count - 1].time) // Is after last key?
			{ 	if ( postWrapMode == WrapMode.Loop )
				{	if (range != 0)
					time -= (int)( (time) / range ) * range;
					// With keys from 0 to 2 and time 5, the loop gives 5 - 2*2 = 1 before the
					// lookup.
					index = KeyByTime( time );  // find first key greater than TIME
					if ( index > -1 )
					if (index > 0) // key found is not the first one
						return GetValue(time, keys[ index - 1 ], keys[ index ] );
					else    // key found is the first
						return keys[ index ].value;
					else
						return keys[keys.Count - 1].value;
				}
				else
				{
					return keys[ keys.Count - 1 ].value;	
				}
			}
			else
			{	if (time < keys[0].time) // is before first
				{
					// Floor rounds a negative quotient down, so time moves forward into the range:
					// time -1 over range 2 gives -1 + 2 = 1.
					if ( preWrapMode == WrapMode.Loop )
					{	if (range != 0)
						time -= Mathf.Floor( (time) / range ) * range ;
						index = KeyByTime( time );  // find first key greater than TIME
						if ( index > -1 )
						if (index > 0) // key found is not the first one
							return GetValue(time, keys[ index - 1 ], keys[ index ] );
						else    // key found is the first
							return keys[ index ].value;
						else
							return keys[keys.Count - 1].value;
					}
					else
					{
						return keys[ 0 ].value;	
					}
				}
				
				// Index 0 here means time equals the first key's time, so no interpolation is
				// needed.
				index = KeyByTime( time );  // find first key greater than TIME
				if ( index > -1 )
				if (index > 0) // key found is not the first one
					return GetValue(time, keys[ index - 1 ], keys[ index ] );
				else    // key found is the first
					return keys[ index ].value;
				else
					return keys[keys.Count - 1].value;
			}
		}
		else
			if (keys.Count == 1)
				return keys[0].value;
		// An empty curve has no value and throws.
		throw new Exception(this + " GetValue Error: keys.Count == 0");
	}
	
	public void Remove(GLUCurveKey key)
	{
		keys.Remove(key);
		KeysChanged();
	}
	
	public void Remove(int index)
	{
		keys.RemoveAt(index);
		KeysChanged();
	}	
	
	public override string ToString ()
	{	
		StringBuilder sb = new StringBuilder();
		sb.Append( (int)preWrapMode );
		sb.Append(", ");
		sb.Append( (int)postWrapMode );

		for (int i = 0; i < keys.Count; i ++)
		{
			sb.Append(", ");
			sb.Append( keys[i].ToString() );
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Compares keys pairwise by position, which works because both lists are kept sorted.
	/// </summary>
	private bool KeysAreEqual(GLUCurve c)
	{
		if (keys.Count != c.keys.Count)
			return false;
		for (int i = 0; i < keys.Count; i ++)
			if (keys[i] != c.keys[i])
				return false;
		return true;
	}

	public override bool Equals (object obj)
	{
		if (obj == null)
			return false;
		if (! (obj is GLUCurve))
			return false;
		if (object.ReferenceEquals(this, obj))
			return true;
		GLUCurve c = obj as GLUCurve;
		return( KeysAreEqual (c) && preWrapMode == c.preWrapMode && postWrapMode == c.postWrapMode);
	}

	/// <summary>
	/// Two nulls are equal and one null is unequal; otherwise the keys and both wrap modes must
	/// match.
	/// </summary>
	public static bool operator == (GLUCurve a, GLUCurve b)
	{
		if (object.ReferenceEquals(a, b))
			return true;
		if (object.Equals( a, null ))
			return object.Equals( b, null );
		if (object.Equals( b, null ))
			return	object.Equals( a, null );
		
		return ( a.KeysAreEqual (b) && a.preWrapMode == b.preWrapMode && a.postWrapMode == b.postWrapMode);
	}
	
	public static bool operator != (GLUCurve a, GLUCurve b)
	{
		return ! (a == b);
	}

	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
}
