/*
 * Holds a growable geometry buffer of vertices, UVs, normals and triangle indices, each with a
 * separate used count, and copies the used part into a Unity Mesh on Generate, then draws it
 * immediately with a material. Geometry is built with AddVertex and AddTriangle, or loaded from a
 * text file whose v, vt and f lines are split into chunks by vertex index range of vertexLimit.
 * Tint settings are static, so one composer and multiplier apply to every instance; each Draw
 * changes its material color for the draw and restores it afterwards. Draw calls Generate itself
 * only when the Unity mesh is missing or empty, so later buffer edits need an explicit Generate.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class GLUMesh
{
	#region Tinting
	[XmlIgnoreAttribute]
	private static bool _tinted = false;

	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("colorComposer")]
	public static GLUColor colorComposer
	{
		get
		{
			return _colorComposer;
		}

		set
		{
			_colorComposer = value;
			UpdateTinted();
		}
	}

	private static void UpdateTinted()
	{
		Color c1 = _colorComposer.unityColor;
		Color c2 = _colorComposer.unityColor;

		_tinted = !(c1.r == 0 && c1.g == 0 && c1.b == 0 && c1.a == 0 && c2.r == 1 && c2.g == 1 && c2.b == 1 && c2.b == 1);
	}

	[XmlIgnoreAttribute]
	private static GLUColor _colorComposer = new GLUColor(0, 0, 0, 0);

	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("colorMultiplier")]
	public static GLUColorOperand colorMultiplier
	{
		get
		{
			return _colorMultiplier;
		}

		set
		{
			_colorMultiplier = value;
			UpdateTinted();
		}
	}

	[XmlIgnoreAttribute]
	private static GLUColorOperand _colorMultiplier = new GLUColorOperand(1, 1, 1, 1);
	#endregion

	#region !Statics
	/// <summary>
	/// Unity material cached from the GLUMaterial; Draw fills it lazily when it is still null.
	/// </summary>
	private Material _material = null;

	public static Material currentMaterial = null;

	/// <summary>
	/// Size of the global vertex index range per loaded chunk; the loaders send each triangle to
	/// chunk (largest index / vertexLimit).
	/// </summary>
	public static int vertexLimit = 64000;

	public Mesh mesh;

	private GLUMaterial _glueMaterial = null;

	/// <summary>
	/// Capacity added each time AddVertex overflows; the vertex, UV and normal arrays grow together
	/// so they stay the same length.
	/// </summary>
	private static int vertexArrayGrowStep = 64;

	private static int trianglesArrayGrowStep = 128;

	/// <summary>
	/// Number of used slots; the arrays may be longer, and only this prefix is copied into the
	/// Unity mesh.
	/// </summary>
	private int _vertexCount = 0;

	private int _trianglesCount = 0;

	public Vector3[] vertices = new Vector3[vertexArrayGrowStep];

	public Vector2[] uvs = new Vector2[vertexArrayGrowStep];

	public int[] triangles = new int[trianglesArrayGrowStep];

	public Vector3[] normals = new Vector3[vertexArrayGrowStep];

	private Vector3 tempVector3 = Vector3.zero;

	/// <summary>
	/// Static scratch that holds the material color between tinting and restoring within one Draw
	/// call.
	/// </summary>
	private static Color tempColor;

	[XmlIgnoreAttribute]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUMaterial material
	{
		get
		{
			return _glueMaterial;
		}

		set
		{
			// Setting null keeps the previously cached Unity material in _material.
			if(_glueMaterial != value)
			{
				_glueMaterial = value;

				if(_glueMaterial != null)
					_material = _glueMaterial.unityMaterial;
			}
		}
	}

	public int vertexCount
	{
		get
		{
			return _vertexCount;
		}
	}

	public int trianglesCount
	{
		get
		{
			return _trianglesCount;
		}
	}

	/// <summary>
	/// Writes go to the buffer only, so the Unity mesh sees them after Generate; any index within
	/// the array capacity is accepted, not just those below vertexCount.
	/// </summary>
	public Vector3 this[int index]
	{
		get
		{
			return vertices[index];
		}

		set
		{
			vertices[index] = value;
		}
	}

	public static bool tinted
	{
		get
		{
			return _tinted;
		}
	}
	#endregion

	#region Custom Loaders
	/// <summary>
	/// Reads the file line by line into global lists, then sorts triangles into chunks and builds
	/// one GLUMesh per chunk through Generate; the normals stay all zero.
	/// </summary>
	public static GLUMesh[] LoadGLUMeshFromUrl(string url, float scaleCoefficient = 1.0f)
    {
        List<Vector3> globalVertices = new List<Vector3>();
        List<Vector2> globalUVs = new List<Vector2>();
        List<int> globalTriangles = new List<int>();

        using (StreamReader sr = new StreamReader(url))
        {
            string text;
            int pos;
            float x, y, z;
            int ti0, ti1, ti2;

            int vertexCount = 0;
            int uvCount = 0;
            int triangleCount = 0;

            int tmpPos;

            while ((text = sr.ReadLine()) != null)
            {
                if (text.StartsWith("v "))
                {
                    // pos starts just past the prefix and is passed by ref, so the successive
                    // GetWord calls read the successive fields.
                    pos = 2;
                    x = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));
                    y = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));
                    z = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));

                    globalVertices.Add(new Vector3(x, y, z) * scaleCoefficient);
                    vertexCount++;
                }
                else if (text.StartsWith("vt "))
                {
                    pos = 3;
                    x = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));
                    y = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));

                    globalUVs.Add(new Vector2(x, y));
                    uvCount++;
                }
                else if (text.StartsWith("f "))
                {
                    pos = 2;
                    tmpPos = 0;
                    // Only the text before the first slash of each face field is used, and the
                    // 1-based indices become 0-based, so 5/2/7 gives vertex 4; only the first
                    // three fields of a face are read.
                    ti0 = int.Parse(GLUString.GetWord(ref tmpPos, GLUString.GetWord(ref pos, text, " ", ""), "/", "")) - 1;
                    tmpPos = 0;
                    ti1 = int.Parse(GLUString.GetWord(ref tmpPos, GLUString.GetWord(ref pos, text, " ", ""), "/", "")) - 1;
                    tmpPos = 0;
                    ti2 = int.Parse(GLUString.GetWord(ref tmpPos, GLUString.GetWord(ref pos, text, " ", ""), "/", "")) - 1;

                    globalTriangles.Add(ti0);
                    globalTriangles.Add(ti1);
                    globalTriangles.Add(ti2);
                    triangleCount++;
                }
            }
            // Example: 130000 vertices with a limit of 64000 gives 130000/64000 + 1 = 3 chunks,
            // and any file with fewer than 64000 vertices gives one.
            GLUMeshData[] localMeshData = new GLUMeshData[vertexCount / vertexLimit + 1];

            for (pos = 0; pos < localMeshData.Length; pos++)
            {
                localMeshData[pos] = new GLUMeshData();
            }

            for (pos = 0; pos < globalTriangles.Count; pos += 3)
            {
                // A triangle goes to the chunk of its largest index, so indices 10, 63990 and
                // 64005 land in chunk 64005/64000 = 1, and the lower vertices are copied into that
                // chunk as well.
                int ptr = Mathf.Max(globalTriangles[pos], globalTriangles[pos + 1], globalTriangles[pos + 2]) / vertexLimit;
                localMeshData[ptr].AddTriangle(globalTriangles[pos], globalTriangles[pos + 1], globalTriangles[pos + 2], globalVertices, globalUVs);
            }

            GLUMesh currentMesh;
            GLUMeshData currentMeshData;
            GLUMesh[] newMeshList = new GLUMesh[localMeshData.Length];
            for (pos = 0; pos < localMeshData.Length; pos++)
            {
                currentMesh = new GLUMesh();
                currentMeshData = localMeshData[pos];

                currentMesh.vertices = currentMeshData.vertices.ToArray();
                currentMesh.triangles = currentMeshData.triangles.ToArray();
                currentMesh.uvs = currentMeshData.uvs.ToArray();
                currentMesh._vertexCount = currentMeshData.vertices.Count;
                currentMesh.normals = new Vector3[currentMesh._vertexCount];
                currentMesh._trianglesCount = currentMeshData.triangles.Count;
                
                currentMesh.Generate();

                newMeshList[pos] = currentMesh;
            }

            return newMeshList;
        }
    }

    /// <summary>
    /// Uses the same parsing and chunking as LoadGLUMeshFromUrl, but returns plain Unity meshes
    /// whose normals come from RecalculateNormals.
    /// </summary>
    public static Mesh[] LoadMeshFromUrl(string url, float scaleCoefficient = 1.0f)
    {
		List<Vector3> globalVertices = new List<Vector3>();
		List<Vector2> globalUVs = new List<Vector2>();
		List<int> globalTriangles = new List<int>();
		
		using (StreamReader sr = new StreamReader(url))
        {
            string text;
            int pos;
            float x, y, z;
            int ti0, ti1, ti2;

            int vertexCount = 0;
            int uvCount = 0;
            int triangleCount = 0;

            int tmpPos;

            while ((text = sr.ReadLine()) != null) {
                if(text.StartsWith("v ")) {
                    pos = 2;
                    x = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));
                    y = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));
                    z = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));

                    globalVertices.Add(new Vector3(x, y, z) * scaleCoefficient);
                    vertexCount++;
                } else if(text.StartsWith("vt ")) {
                    pos = 3;
                    x = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));
                    y = float.Parse(GLUString.GetWord(ref pos, text, " ", ""));

                    globalUVs.Add(new Vector2(x, y));
                    uvCount++;
                } else if(text.StartsWith("f ")) {
                    pos = 2;
                    tmpPos = 0;
                    ti0 = int.Parse(GLUString.GetWord(ref tmpPos, GLUString.GetWord(ref pos, text, " ", ""), "/", "")) - 1;
                    tmpPos = 0;
                    ti1 = int.Parse(GLUString.GetWord(ref tmpPos, GLUString.GetWord(ref pos, text, " ", ""), "/", "")) - 1;
                    tmpPos = 0;
                    ti2 = int.Parse(GLUString.GetWord(ref tmpPos, GLUString.GetWord(ref pos, text, " ", ""), "/", "")) - 1;

                    globalTriangles.Add(ti0);
                    globalTriangles.Add(ti1);
                    globalTriangles.Add(ti2);
                    triangleCount++;
                }
            }
			GLUMeshData[] localMeshData = new GLUMeshData[vertexCount / vertexLimit + 1];

			for (pos = 0; pos < localMeshData.Length; pos++)
			{
				localMeshData[pos] = new GLUMeshData();
			}

			for (pos = 0; pos < globalTriangles.Count; pos += 3)
			{
				int ptr = Mathf.Max(globalTriangles[pos], globalTriangles[pos + 1], globalTriangles[pos + 2]) / vertexLimit;
				localMeshData[ptr].AddTriangle(globalTriangles[pos], globalTriangles[pos + 1], globalTriangles[pos + 2], globalVertices, globalUVs);
			}

			Mesh currentMesh;
			GLUMeshData currentMeshData;
			Mesh[] newMeshList = new Mesh[localMeshData.Length];
			for (pos = 0; pos < localMeshData.Length; pos++)
			{
				currentMesh = new Mesh();
				currentMeshData = localMeshData[pos];
				currentMesh.vertices = currentMeshData.vertices.ToArray();

				currentMesh.triangles = currentMeshData.triangles.ToArray();
				currentMesh.uv = currentMeshData.uvs.ToArray();
				currentMesh.RecalculateNormals();

				newMeshList[pos] = currentMesh;
			}
			
			return newMeshList;
        }
    }

	private class GLUMeshData
	{
		/// <summary>
		/// Maps a global vertex index to a local index in this chunk, assigned in order of first
		/// use, so a shared vertex is stored once per chunk.
		/// </summary>
		public Dictionary<int, int> vertexMap = new Dictionary<int, int>();
		public List<Vector3> vertices = new List<Vector3>();
		public List<Vector2> uvs = new List<Vector2>();

		public List<int> triangles = new List<int>();

		public int GetVertexIndex(int vertexGlobalIndex, List<Vector3> globalVertices, List<Vector2> globalUVs)
		{
			if(vertexMap.ContainsKey(vertexGlobalIndex))
				return vertexMap[vertexGlobalIndex];

			vertexMap.Add(vertexGlobalIndex, vertexMap.Count);

			vertices.Add(globalVertices[vertexGlobalIndex]);
			// UVs are looked up by the vertex index, not by a texture index from the face, so the
			// file needs a vt line for every vertex up to the highest one used.
			uvs.Add(globalUVs[vertexGlobalIndex]);

			// Example: a first call with global index 900 stores it as local 0 and returns 0, and
			// a later call with 900 returns 0 from the map.
			return vertexMap.Count - 1;
		}

		public void AddTriangle(int vi0, int vi1, int vi2, List<Vector3> globalVertices, List<Vector2> globalUVs)
		{
			triangles.Add(GetVertexIndex(vi0, globalVertices, globalUVs));
			triangles.Add(GetVertexIndex(vi1, globalVertices, globalUVs));
			triangles.Add(GetVertexIndex(vi2, globalVertices, globalUVs));
		}
	}
	#endregion

	#region !
	public GLUMesh(Mesh m, GLUMaterial mat)
	{
		mesh = m;
		material = mat;
	}

	public GLUMesh(GLUMesh m)
	{
		// The copy gets its own Unity mesh and GLUMaterial, and the array clones keep the full
		// capacity along with the used counts.
		mesh = Object.Instantiate(m.mesh) as Mesh;
		material = new GLUMaterial(m.material);
		vertices = m.vertices.Clone() as Vector3[];
		uvs = m.uvs.Clone() as Vector2[];
		normals = m.normals.Clone() as Vector3[];
		triangles = m.triangles.Clone() as int[];
		_vertexCount = m.vertexCount;
		_trianglesCount = m.trianglesCount;
	}

	public GLUMesh()
	{
	}

	public void AddMesh(GLUMesh m)
	{

	}
	#endregion

	#region Manipulations
	public int AddVertex(Vector3 v, Vector2 uv, Vector3 normal)
	{
		// Example: with capacity 64 and 64 vertices in use, the next call returns index 64 after
		// growing all three arrays to 128.
		int ind = _vertexCount;
		_vertexCount++;
		if(_vertexCount > vertices.Length)
		{
			int newlen = vertices.Length + vertexArrayGrowStep;
			System.Array.Resize(ref vertices, newlen);
			System.Array.Resize(ref uvs, newlen);
			System.Array.Resize(ref normals, newlen);
		}
		vertices[ind] = v;
		uvs[ind] = uv;
		normals[ind] = normal;
		_empty = false;
		return ind;
	}

	/// <summary>
	/// Appends one index, not a whole triangle; three calls make one triangle, each naming an index
	/// returned by AddVertex.
	/// </summary>
	public int AddTriangle(int t)
	{
		int ind = _trianglesCount;
		_trianglesCount++;

		if(_trianglesCount > triangles.Length)
			System.Array.Resize(ref triangles, triangles.Length + trianglesArrayGrowStep);
	
		triangles[ind] = t;
		return ind;
	}

	public void Generate()
	{
		if(mesh == null)
		{
			mesh = new Mesh();
		}

		// Exact-sized copies are needed because the Unity mesh takes each array's full length as
		// its count, and the buffers carry spare capacity.
		Vector3[] vers = new Vector3[_vertexCount];
		Vector2[] uvs = new Vector2[_vertexCount];
		Vector3[] normals = new Vector3[_vertexCount];
		int[] tri = new int[_trianglesCount];

		System.Array.Copy(vertices, vers, _vertexCount);
		System.Array.Copy(this.uvs, uvs, _vertexCount);
		System.Array.Copy(this.normals, normals, _vertexCount);
		System.Array.Copy(triangles, tri, _trianglesCount);

		// Vertices go in before triangles, since Unity rejects triangle indices beyond the current
		// vertex count.
		mesh.vertices = vers;
		mesh.uv = uvs;
		mesh.normals = normals;
		mesh.triangles = tri;

		mesh.RecalculateBounds();
	}
	#endregion

	/// <summary>
	/// Sends the vertex buffer through GL immediate mode as quads, so each four consecutive
	/// vertices form one quad; the triangle indices are not used and z is flattened to 0.
	/// </summary>
	public void DrawNow(Matrix4x4 m)
	{
		GL.Begin(GL.QUADS);

		Vector3 v;
		Vector2 u;

		for(int i = 0; i < _vertexCount; i ++)
		{
			v = m.MultiplyPoint(vertices[i]);
			u = uvs[i];
			GL.TexCoord2(u.x, u.y);
			GL.Vertex3(v.x, v.y, 0);
		}

		GL.End();
	}

	public void Draw(Vector3 offset, Vector3 scale)
	{
		// Lazy build: a missing or empty Unity mesh is generated here, but a non-empty one is
		// never regenerated.
		if(mesh == null)
			Generate();
		else
			if(mesh.vertexCount == 0)
				Generate();

		if(_material == null)
			_material = material.unityMaterial;

		// The tinted color is material color * multiplier + composer; it is restored after drawing
		// so the material's stored color is left as it was.
		if(_tinted)
		{
			tempColor = _material.color;
			_material.color = colorMultiplier * _material.color + colorComposer.unityColor;
		}

		_material.SetPass(0);
		Matrix4x4 matrix = identityMatrix;

		// The offset is scaled along with the mesh, so an offset of (2,0,0) with scale 3
		// translates by 6.
		tempVector3 = Vector3.Scale(offset, scale);
		matrix.SetTRS(tempVector3, Quaternion.identity, scale);

		Graphics.DrawMeshNow(mesh, matrix, 0);

		if(_tinted)
		{
			_material.color = tempColor;
		}
	}

	/// <summary>
	/// Last built matrix and the inputs it came from; the seven-argument Draw rebuilds it only when
	/// one of these inputs differs.
	/// </summary>
	Matrix4x4 matrix = Matrix4x4.identity;

	Vector3 ooffset = Vector3.zero;
	Quaternion orotation = Quaternion.identity;
	Vector3 oscale = Vector3.one;

	Vector3 olocalOffset = Vector3.zero;
	Quaternion olocalRotation = Quaternion.identity; 
	Vector3 olocalScale = Vector3.one;
	Vector3 opivot = Vector3.zero;

	static Vector3 pivotCorrection = new Vector3(0, 0, 0);

	static Vector3 tempScale = new Vector3(0, 0, 0);

	static Vector3 tv = new Vector3(0, 0, 0);

	public void Draw(Vector3 offset, Quaternion rotation, Vector3 scale, Vector3 localOffset, Quaternion localRotation, Vector3 localScale, Vector3 pivot)
	{
		if(mesh == null)
			Generate();
		else
			if(mesh.vertexCount == 0)
				Generate();

		// Unity's == on vectors and quaternions compares approximately, so a very small change in
		// an input keeps the cached matrix.
		bool recalculate = localOffset != olocalOffset
			|| offset != ooffset
			|| scale != oscale
			|| localScale != olocalScale
			|| localRotation != olocalRotation
			|| rotation != orotation
			|| pivot != opivot;

		if(_material == null)
			_material = material.unityMaterial;

		if(_tinted)
		{
			tempColor = _material.color;
			_material.color = colorMultiplier * _material.color + colorComposer.unityColor;
		}

		if(recalculate)
		{
			matrix = identityMatrix;

			tempVector3 = Vector3.Scale(offset, scale);
			tempScale = Vector3.Scale(scale, localScale);
			// The pivot correction keeps the pivot in place under local scale and rotation.
			// Example with no rotation, scale 1, localScale 0.5 and pivot (10,0,0): tv =
			// (1-0.5)*10 = 5, so the pivot maps to 10*0.5 + 5 = 10.
			tv = Vector3.Scale(scale - tempScale, pivot);
			pivotCorrection = pivot - localRotation * pivot;
			pivotCorrection = localRotation * tv + pivotCorrection;
			matrix.SetTRS(tempVector3 + localOffset + pivotCorrection, rotation * localRotation, tempScale);

			olocalOffset = localOffset;
			olocalRotation = localRotation;
			olocalScale = localScale;

			orotation = rotation;
			ooffset = offset;
			oscale = scale;

			opivot = pivot;
		}

		_material.SetPass(0);
		Graphics.DrawMeshNow(mesh, matrix, 0);

		if(_tinted)
		{
			_material.color = tempColor;
		}
	}

	private static Matrix4x4 identityMatrix = Matrix4x4.identity;
	
	/// <summary>
	/// Resets the counts but keeps the array capacity for reuse; clearing the Unity mesh leaves it
	/// with zero vertices, so the next Draw regenerates it.
	/// </summary>
	public void Clear()
    {
        _vertexCount = 0;
        _empty = true;
        _trianglesCount = 0;

        if(mesh != null)
            mesh.Clear();
    }
	
	/// <summary>
	/// Drops the buffers, and only in play mode destroys the Unity mesh and, when saveMaterial is
	/// false, the material's Unity material; outside play mode these objects are only dereferenced.
	/// The GLUMaterial is cleared last because the destroy branch still reads it.
	/// </summary>
	public static void Destroy(GLUMesh m, bool saveMaterial = true)
	{
		if(m != null)
		{
			m.triangles = null;
			m.vertices = null;
			m.uvs = null;
			m.normals = null;
			m._material = null;
			Mesh me = m.mesh;
			m.mesh = null;

			if(Application.isPlaying)
			{
				Object.Destroy(me);

				if(!saveMaterial)
					Object.Destroy(m.material.unityMaterial);
			}
			m.material = null;
		}
	}

	/// <summary>
	/// Becomes false on the first AddVertex and true again on Clear.
	/// </summary>
	private bool _empty = true;

	public bool empty
	{
		get
		{
			return _empty;
		}
	}
}
