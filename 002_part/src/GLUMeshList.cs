using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mesh per material, for text whose characters come from several fonts or styles. GetMesh
/// gives the mesh of a material, making it on first use.
/// </summary>
public class GLUMeshList
{
	public Dictionary<GLUMaterial, GLUMesh> meshes = new Dictionary<GLUMaterial, GLUMesh>();

	private GLUMesh _currentMesh = null;

	public GLUMeshList()
	{
	}

	public GLUMesh currentMesh
	{
		get { return _currentMesh; }
		set { _currentMesh = value; }
	}

	public GLUMesh GetMesh(GLUMaterial material)
	{
		GLUMesh m;
		if (!meshes.TryGetValue(material, out m))
		{
			m = new GLUMesh(new Mesh(), material);
			meshes.Add(material, m);
		}
		return m;
	}

	/// <summary>
	/// Empties every mesh and keeps them for reuse.
	/// </summary>
	public void ClearMeshes()
	{
		foreach (KeyValuePair<GLUMaterial, GLUMesh> kv in meshes) kv.Value.Clear();
	}

	/// <summary>
	/// Drops all meshes.
	/// </summary>
	public void Clear()
	{
		foreach (KeyValuePair<GLUMaterial, GLUMesh> kv in meshes) GLUMesh.Destroy(kv.Value);
		meshes.Clear();
		_currentMesh = null;
	}

	public void Destroy()
	{
		Clear();
	}
}
