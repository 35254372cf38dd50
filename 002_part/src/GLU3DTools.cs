/*
 * Builds quad-based geometry into a GLUMesh and provides small vector helpers. Every solid
 * generator comes down to GeneratePolygon, which appends four new up-normal vertices and two
 * triangles, so faces never share vertices. Prisms, boxes, frames and portals first derive an
 * offset with Perpendicular, then emit each face as a quad whose corner order sets its winding;
 * the invertNormals flag reverses that order. Segment intersection works on the XY projection in
 * three steps: a box-overlap test, slope/intercept lines from GetCoefficients, then a containment
 * check on the solved point.
 */
using UnityEngine;

public static class GLU3DTools{
	/// <summary>
	/// With fitUV, the corners get the unit square's UVs. Otherwise U follows whichever of X or Z
	/// the v0→v1 edge spans more, and V runs from 0 to the v0–v3 distance, so texture scale tracks
	/// world size. This mapping assumes v2 sits above v1 and v3 above v0.
	/// </summary>
	public static void GeneratePolygon(GLUMesh m, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, bool fitUV = false) {
		int i0, i1, i2, i3;
		
		if (fitUV) {
			i0 = m.AddVertex(v0, new Vector2(0, 0), Vector3.up);
			i1 = m.AddVertex(v1, new Vector2(0, 1), Vector3.up);
			i2 = m.AddVertex(v2, new Vector2(1, 1), Vector3.up);
			i3 = m.AddVertex(v3, new Vector2(1, 0), Vector3.up);
		} else {
			float dvm = (v0 - v3).magnitude;
		
			// Example: v0=(0,0,0), v1=(3,0,1), v3=(0,2,0): |3|>|1| picks X and dvm=2, giving UVs
			// (0,0), (3,0), (3,2), (0,2).
			if (Mathf.Abs(v1.x - v0.x) > Mathf.Abs(v1.z - v0.z)) {
				i0 = m.AddVertex(v0, new Vector2(v0.x, 0), Vector3.up);
				i1 = m.AddVertex(v1, new Vector2(v1.x, 0), Vector3.up);
				i2 = m.AddVertex(v2, new Vector2(v1.x, dvm), Vector3.up);
				i3 = m.AddVertex(v3, new Vector2(v0.x, dvm), Vector3.up);
			} else {
				i0 = m.AddVertex(v0, new Vector2(v0.z, 0), Vector3.up);
				i1 = m.AddVertex(v1, new Vector2(v1.z, 0), Vector3.up);
				i2 = m.AddVertex(v2, new Vector2(v1.z, dvm), Vector3.up);
				i3 = m.AddVertex(v3, new Vector2(v0.z, dvm), Vector3.up);
			}
		}
		
		// Indices go out as i0,i1,i2 then i2,i3,i0, which splits the quad along the v0–v2
		// diagonal; passing the corners in reverse order flips both triangles.
		m.AddTriangle(i0);
		m.AddTriangle(i1);
		m.AddTriangle(i2);
		
		m.AddTriangle(i2);
		m.AddTriangle(i3);
		m.AddTriangle(i0);
	}
	
	public static void GeneratePolygon(GLUMesh m, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, Vector2 uv0, Vector2 uv1, Vector2 uv2, Vector2 uv3) {
		int i0 = m.AddVertex(v0, uv0, Vector3.up);
		int i1 = m.AddVertex(v1, uv1, Vector3.up);
		int i2 = m.AddVertex(v2, uv2, Vector3.up);
		int i3 = m.AddVertex(v3, uv3, Vector3.up);
		
		m.AddTriangle(i0);
		m.AddTriangle(i1);
		m.AddTriangle(i2);
		
		m.AddTriangle(i2);
		m.AddTriangle(i3);
		m.AddTriangle(i0);
	}
	
	/// <summary>
	/// Gives length d, perpendicular to v1−v0 and to +Z. Example: v1−v0=(1,0,0) crosses to
	/// (0,−1,0), so the result is (0,−d,0). If v1−v0 is parallel to Z the cross is zero, and
	/// dividing by its zero magnitude yields NaN components.
	/// </summary>
	public static Vector3 Perpendicular(Vector3 v0, Vector3 v1, float d) {
		Vector3 v2 = Vector3.Cross(v1-v0, new Vector3(0, 0, 1));
		
		v2 *= d / v2.magnitude;
		
		return v2;
	}
	
	/// <summary>
	/// Normal of the plane through v0, v1 and v2, scaled to length d; swapping v1 and v2 flips its
	/// side.
	/// </summary>
	public static Vector3 Perpendicular(Vector3 v0, Vector3 v1, Vector3 v2, float d) {
		 Vector3 v3 = Vector3.Cross(v1-v0, v2-v0);
		
		v3 *= d / v3.magnitude;
		
		return v3;
	}
	
	/// <summary>
	/// Returns (k, b) for the line through the XY projections. Equal x values give NaN for both,
	/// which Intersects reads as a vertical segment.
	/// </summary>
	private static Vector2 GetCoefficients(Vector3 v0, Vector3 v1) {
		// y = kx + b
		// k = (y1 -y0) / (x1 - x0)
		// b = y0 - v0.x * k
		
		float k = float.NaN;
		float b = float.NaN;
		
		float dx = v1.x - v0.x;
		
		if (dx != 0) {
			k = (v1.y - v0.y) / (dx);
			b = v0.y - k * v0.x;
		}
		
		return new Vector2(k, b);
	}
	
	/// <summary>
	/// Tests closed intervals [v0,v1] and [v2,v3], each given low end first; touching ends count,
	/// so [0,2] and [2,5] overlap.
	/// </summary>
	public static bool Intersects(float v0, float v1, float v2, float v3) {
		return v0 <= v2 && v2 <= v1 || v0 <= v3 && v3 <= v1 || v2 <= v0 && v0 <= v3 || v2 <= v1 && v1 <= v3;
	}
	
	private static bool Contained(float sx0, float sy0, float ex0, float ey0, float sx1, float sy1, float ex1, float ey1, Vector3 p) {
		return sx0 <= p.x && p.x <= ex0 && sx1 <= p.x && p.x <= ex1 && sy0 <= p.y && p.y <= ey0 && sy1 <= p.y && p.y <= ey1;
	}
	
	/// <summary>
	/// Works in XY only and writes p with z = 0; the sorted bounds below feed the box-overlap
	/// rejection and the final Contained check.
	/// </summary>
	public static bool Intersects(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, ref Vector3 p) {
		float sx0, sx1;
		
		if (v0.x <= v1.x) {
			sx0 = v0.x;
			sx1 = v1.x;
		} else {
			sx0 = v1.x;
			sx1 = v0.x;
		}
		
		float sx2, sx3;
		
		if (v2.x <= v3.x) {
			sx2 = v2.x;
			sx3 = v3.x;
		} else {
			sx2 = v3.x;
			sx3 = v2.x;
		}
		
		float sy0, sy1;
		
		if (v0.y <= v1.y) {
			sy0 = v0.y;
			sy1 = v1.y;
		} else {
			sy0 = v1.y;
			sy1 = v0.y;
		}
		
		float sy2, sy3;
		
		if (v2.y <= v3.y) {
			sy2 = v2.y;
			sy3 = v3.y;
		} else {
			sy2 = v3.y;
			sy3 = v2.y;
		}
		
		if (Intersects(sx0, sx1, sx2, sx3) && Intersects(sy0, sy1, sy2, sy3)) {
			// y = kx + b
			// k = (y1 -y0) / (x1 - x0)
			// b = y0 - v0.x * k
			
			Vector2 abKFirst = GetCoefficients(v0, v1);
			Vector2 abKSecond = GetCoefficients(v2, v3);
			
			// Both segments are sloped, so the code solves k1x+b1 = k2x+b2. Example: (0,0)–(2,2)
			// against (0,2)–(2,0): k1=1, b1=0, k2=−1, b2=2, so x=1 and y=1; (1,1) lies inside both
			// boxes, so the result is true.
			if (!float.IsNaN(abKFirst.x)) {
				if (!float.IsNaN(abKSecond.x)) {
					float dx = abKSecond.x - abKFirst.x;
					
					if (dx != 0) {
						dx = (abKFirst.y - abKSecond.y) / dx;
						
						p = new Vector3(dx, abKFirst.x * dx + abKFirst.y);
						
						return Contained(sx0, sy0, sx1, sy1, sx2, sy2, sx3, sy3, p);
					} else {
						// Equal slopes mean the lines are parallel or collinear. p becomes NaN and
						// the box overlap alone makes the result true.
						p = new Vector3(float.NaN, float.NaN);
						
						return true;
					}
				} else {
					// The second segment is vertical, so x is fixed at v2.x.
					p = new Vector3(v2.x, abKFirst.x * v2.x + abKFirst.y);
					
					return Contained(sx0, sy0, sx1, sy1, sx2, sy2, sx3, sy3, p);
				}
			} else if (!float.IsNaN(abKSecond.x)) {
				p = new Vector3(v0.x, abKSecond.x * v0.x + abKSecond.y);
					
				return Contained(sx0, sy0, sx1, sy1, sx2, sy2, sx3, sy3, p);
			} else {
				p = new Vector3(float.NaN, float.NaN);
			}
			
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// v2 and v3 raise the base edge by heigth, and v4 is the wall's normal scaled by depth. The
	/// four side quads wrap the wall's edges, and cap adds the wall itself plus its offset copy.
	/// </summary>
	public static void GeneratePrizm(GLUMesh m, Vector3 v0, Vector3 v1, float depth, float heigth, bool invertNormals, bool cap) {
		Vector3 v2 = v1;
		v2.y += heigth;
		Vector3 v3 = v0;
		v3.y += heigth;
		
		Vector3 v4 = Perpendicular(v0, v1, v3, depth);
		
		if (invertNormals) {
			GeneratePolygon(m, v0, v1, v1 + v4, v0 + v4, false);
			GeneratePolygon(m, v3, v0, v0 + v4, v3 + v4, false);
			GeneratePolygon(m, v2, v3, v3 + v4, v2 + v4, false);
			GeneratePolygon(m, v1, v2, v2 + v4, v1 + v4, false);
			
			if (cap) {
				GeneratePolygon(m, v3, v2, v1, v0, false);
				GeneratePolygon(m, v0 + v4, v1 + v4, v2 + v4, v3 + v4, false);
			}
		} else {
			GeneratePolygon(m, v1, v0, v0 + v4, v1 + v4, false);
			GeneratePolygon(m, v0, v3, v3 + v4, v0 + v4, false);
			GeneratePolygon(m, v3, v2, v2 + v4, v3 + v4, false);
			GeneratePolygon(m, v2, v1, v1 + v4, v2 + v4, false);
			
			if (cap) {
				GeneratePolygon(m, v0, v1, v2, v3, false);
				GeneratePolygon(m, v3 + v4, v2 + v4, v1 + v4, v0 + v4, false);
			}
		}
	}
	
	/// <summary>
	/// x1 is perpendicular to the axis x0 because it is crossed with a permuted copy of x0, and x2
	/// completes the frame. x3..x6 are the corners of a square of half-width extent around sv. If
	/// all components of x0 are equal, the copy matches x0 and the cross product is zero.
	/// </summary>
	public static void GenerateParallelepiped(GLUMesh m, Vector3 sv, Vector3 ev, float extent, bool invertNormals, bool cap) {
		Vector3 x0 = ev - sv;
		
		Vector3 x1 = Vector3.Cross(x0, new Vector3(x0.z, x0.x, x0.y));
		x1.Normalize();
		x1 *= extent;
		
		Vector3 x2 = Vector3.Cross(x1, x0);
		x2.Normalize();
		x2 *= extent;
		
		Vector3 x3 = sv - x1 - x2;
		Vector3 x4 = sv + x1 - x2;
		Vector3 x5 = sv + x1 + x2;
		Vector3 x6 = sv - x1 + x2;
		
		if (invertNormals) {
			GeneratePolygon(m, x3, x4, x0 + x4, x0 + x3);
			GeneratePolygon(m, x6, x3, x0 + x3, x0 + x6);
			GeneratePolygon(m, x5, x6, x0 + x6, x0 + x5);
			GeneratePolygon(m, x4, x5, x0 + x5, x0 + x4);
			
			if (cap) {
				GeneratePolygon(m, x6, x5, x4, x3);
				GeneratePolygon(m, x3 + x0, x4 + x0, x5 + x0, x6 + x0);
			}
		} else {
			GeneratePolygon(m, x4, x3, x0 + x3, x0 + x4);
			GeneratePolygon(m, x3, x6, x0 + x6, x0 + x3);
			GeneratePolygon(m, x6, x5, x0 + x5, x0 + x6);
			GeneratePolygon(m, x5, x4, x0 + x4, x0 + x5);
			
			if (cap) {
				GeneratePolygon(m, x3, x4, x5, x6);
				GeneratePolygon(m, x6 + x0, x5 + x0, x4 + x0, x3 + x0);
			}
		}
	}
	
	/// <summary>
	/// v5 lies along the edge: for v1−v0=(1,0,0) and heigth&gt;0 it is (bevel,0,0), and v6 lifts by
	/// bevel. The bottom, left, top and right quads pull their inner corners inward by these
	/// vectors.
	/// </summary>
	public static void GenerateFrame(GLUMesh m, Vector3 v0, Vector3 v1, float bevel, float heigth) {
		Vector3 v2 = v1 - v0;
		Vector3 v3 = v1;
		v3.y += heigth;
		Vector3 v4 = v0;
		v4.y += heigth;
		
		Vector3 v5 = Perpendicular(v0, v4, v0 + Vector3.Cross(v2, new Vector3(0, 1, 0)), bevel);
		Vector3 v6 = new Vector3(0, bevel, 0);
		
		GeneratePolygon(m, v0, v1, v1 - v5 + v6, v0 + v5 + v6, false);
		GeneratePolygon(m, v4, v0, v0 + v5 + v6, v4 + v5 - v6, false);
		GeneratePolygon(m, v3, v4, v4 + v5 - v6, v3 - v5 - v6, false);
		GeneratePolygon(m, v1, v3, v3 - v5 - v6, v1 - v5 + v6, false);
	}
	
	/// <summary>
	/// Like GenerateFrame but with no bottom strip, so the inner corners v0+v5 and v1−v5 stay at
	/// base height.
	/// </summary>
	public static void GeneratePortal(GLUMesh m, Vector3 v0, Vector3 v1, float extrusion, float heigth) {
		Vector3 v2 = v1 - v0;
		Vector3 v3 = v1;
		v3.y += heigth;
		Vector3 v4 = v0;
		v4.y += heigth;
		
		Vector3 v5 = Perpendicular(v0, v4, v0 + Vector3.Cross(v2, new Vector3(0, 1, 0)), extrusion);
		Vector3 v6 = new Vector3(0, extrusion, 0);
		
		GeneratePolygon(m, v4, v0, v0 + v5, v4 + v5 - v6, false);
		GeneratePolygon(m, v3, v4, v4 + v5 - v6, v3 - v5 - v6, false);
		GeneratePolygon(m, v1, v3, v3 - v5 - v6, v1 - v5, false);
	}
	
	/// <summary>
	/// Like GeneratePrizm but without the side on the v0–v1 base edge.
	/// </summary>
	public static void GeneratePortalPrizm(GLUMesh m, Vector3 v0, Vector3 v1, float depth, float heigth, bool invertNormals, bool cap) {
		Vector3 v2 = v1;
		v2.y += heigth;
		Vector3 v3 = v0;
		v3.y += heigth;
		
		Vector3 v4 = Perpendicular(v0, v1, v3, depth);
		
		if (invertNormals) {
			GeneratePolygon(m, v3, v0, v0 + v4, v3 + v4, false);
			GeneratePolygon(m, v2, v3, v3 + v4, v2 + v4, false);
			GeneratePolygon(m, v1, v2, v2 + v4, v1 + v4, false);
			
			if (cap) {
				GeneratePolygon(m, v3, v2, v1, v0, false);
				GeneratePolygon(m, v0 + v4, v1 + v4, v2 + v4, v3 + v4, false);
			}
		} else {
			GeneratePolygon(m, v0, v3, v3 + v4, v0 + v4, false);
			GeneratePolygon(m, v3, v2, v2 + v4, v3 + v4, false);
			GeneratePolygon(m, v2, v1, v1 + v4, v2 + v4, false);
			
			if (cap) {
				GeneratePolygon(m, v0, v1, v2, v3, false);
				GeneratePolygon(m, v3 + v4, v2 + v4, v1 + v4, v0 + v4, false);
			}
		}
	}
}
