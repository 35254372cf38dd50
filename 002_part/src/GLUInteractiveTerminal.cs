/*
 * Hosts a GLUTerminal on a Unity object, either as the whole screen or drawn into a render texture
 * shown on this object's mesh. Awake, in play mode only, picks the terminal type when it is
 * undefined and creates the terminal. For the mesh case it also builds or reuses the mesh,
 * material and collider, and measures the mesh's scaled width, height and aspect. It then gives
 * the terminal default materials and calls its Awake. GetInputCoordinates turns the mouse position
 * into terminal pixels, from the ray hit's texture coordinate on the mesh or straight from the
 * screen.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class GLUInteractiveTerminal : MonoBehaviour {

	[System.NonSerialized]
	[XmlIgnore]
	public GLUTerminal terminal = null;
	
	public string terminalName = "";
	
	/// <summary>
	/// Copied to the terminal in Awake only for render-texture terminals, not for the screen one.
	/// </summary>
	public bool freezeIfInactive;
	
	public Camera inputCamera;
	
	/// <summary>
	/// Largest ray distance GetSimpleInputPosition accepts before it reports distanceExeeds.
	/// </summary>
	public float maxDistance = 2;


	public int processingOrder;
	
	public Material fontMaterial = null;
	
	public Material outlineMaterial = null;
	
	[System.NonSerialized]
	public Material terminalMaterial = null;
	
	/// <summary>
	/// Scaled mesh extents set in Awake; CreateMesh reads them, so a quad built there before
	/// measuring is 1 by 1 units.
	/// </summary>
	private float meshWidth = 1;
	
	private float meshHeight = 1;
	
	public int width = 512;
	
	public int height = 512;
	
	/// <summary>
	/// Overwritten in Awake with meshWidth / meshHeight for render-texture terminals.
	/// </summary>
	public float aspect = 1;
	
	public bool drawCursor;
	
	public GLUTerminalType type = GLUTerminalType.undefined;
	
	public Material imageMaterial = null;
	
	public Material viewportMeshMaterial = null;
	
	public RenderTexture target = null;

	private Bounds bounds;
	
	private Plane viewportPlane;
	
	/// <summary>
	/// Last pixel position hit on the mesh, returned again when a later ray misses.
	/// </summary>
	private Vector3 omp = Vector3.zero;
	
	private Matrix4x4 matrix2d;
	
	private Rect viewportRect;
	
	private GameObject gizmo;
	
	/// <summary>
	/// Builds a flat quad of meshWidth by meshHeight in the local XZ plane around the origin,
	/// textured with target through an unlit material, and adds a MeshFilter and MeshRenderer if
	/// absent.
	/// </summary>
	public void CreateMesh() {
		if(terminalMaterial == null) {
			terminalMaterial = new Material (Shader.Find ("Unlit/Texture"));
		}
		
		terminalMaterial.mainTexture = target;
	
	    GLUMaterial gMaterial = new GLUMaterial();
	    gMaterial.shader = terminalMaterial.shader;
	
	    GLUMesh glumesh	= new GLUMesh(new Mesh(), null);
	
	    // These locals are UV extents, not the aspect field: they map the terminal's pixel size
	    // onto a possibly larger render texture, e.g. width 512 on a 1024-wide target gives u from
	    // 0 to 0.5.
	    float aspect = 1;
	    float aspect2 = 1;
	    if(target != null) {
	        aspect = (float)width/(float)target.width;
	        aspect2 = (float)height/(float)target.height;
	    }
	
	    float halfWidth = meshWidth/2;
	    float halfHeight = meshHeight/2;
	
	    GLU3DTools.GeneratePolygon(
	        glumesh,
	        new Vector3(halfWidth, 0, halfHeight),
	        new Vector3(halfWidth, 0, -halfHeight),
	        new Vector3(-halfWidth, 0, -halfHeight),
	        new Vector3(-halfWidth, 0, halfHeight),
		    new Vector2(0, 0),
	        new Vector2(0, aspect2),
	        new Vector2(aspect, aspect2),
	        new Vector2(aspect, 0)
	        );
	
	    glumesh.Generate();
	
	    MeshFilter mf = this.GetComponent<MeshFilter>();
	    
	    if(mf == null)
	        mf = gameObject.AddComponent<MeshFilter>();
	
	    mf.sharedMesh = glumesh.mesh;
	
	    MeshRenderer mr = this.GetComponent<MeshRenderer>();
	
	    if(mr == null)
	        mr = gameObject.AddComponent<MeshRenderer>();
	
	    mr.sharedMaterial = terminalMaterial;
	}
	
	public void OnDestroy() {
		if(terminal != null)
			terminal.Destroy();
	}
	
	public void Awake() {
		// Runs before the play-mode check, so the name defaults to the object name in the editor
		// too.
		if(terminalName == "")
			terminalName = name;
	
		if(!Application.isPlaying)
			return;
	
	    // Without a Camera component on this object the terminal becomes a mesh terminal; with one
	    // it draws to the screen.
	    if(type == GLUTerminalType.undefined) {
	        if(camera == null)
	            type = GLUTerminalType.gameObject;
	        else type = GLUTerminalType.screen;
	    }
	
	    if(type == GLUTerminalType.screen)
	        drawCursor = true;
	
	    if(type == GLUTerminalType.screen) {
	        // The screen terminal is also published through GLU.screen.
	        GLU.screen    = terminal = GLUTerminal.Create("screen", new GLUNumber(Screen.width), new GLUNumber(Screen.height), this, null);
	        GLU.screen.order = processingOrder;
	    }
	    else {
	        // A render texture with a 24-bit depth buffer is created only when none was assigned.
	        if(target == null) {
	            target = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);
	            target.wrapMode = TextureWrapMode.Clamp;
	        }
	        
	        if(Application.isPlaying) {
		        terminal = GLUTerminal.Create(terminalName, width, height, this, target);
		        terminal.freezeIfInactive = freezeIfInactive;
	        }
	
	
	        // An existing renderer keeps its material settings, but a copy is used so that setting
	        // the texture does not alter the shared material asset.
	        MeshRenderer mr = this.GetComponent<MeshRenderer>();
	
	        if(mr == null) {
	            CreateMesh();
	        }
	        else {
	            terminalMaterial = GameObject.Instantiate(mr.sharedMaterial) as Material;
	            terminalMaterial.mainTexture = target;
	
	            mr.sharedMaterial = terminalMaterial;
	        }
	
	        Collider c = this.GetComponent<Collider>();
	
	        // The added MeshCollider uses the MeshFilter's mesh, so input ray hits give texture
	        // coordinates on the same quad.
	        if(c == null) {
	            MeshCollider mc = gameObject.AddComponent<MeshCollider>();
	            MeshFilter mf = this.GetComponent<MeshFilter>();
	            mc.sharedMesh = mf.sharedMesh;
	            mc.convex = false;
	        }
	
	        // The quad lies in XZ, so width comes from x and height from z, each scaled: bounds 1
	        // by 1 with scale (2, 1, 0.5) give 2 by 0.5 and aspect 4.
	        bounds = this.GetComponent<MeshFilter>().sharedMesh.bounds;
	
	        meshWidth = bounds.size.x * transform.localScale.x;
	        meshHeight = bounds.size.z * transform.localScale.z;
	
	        aspect = meshWidth/meshHeight;
	    }
	
	    if(terminal != null) {
	        terminal.order = processingOrder;
	
	        // Each material not set in the inspector gets a new one from a GLU shader before being
	        // passed on.
	        if(fontMaterial == null)
	            fontMaterial = new Material(Shader.Find("GLU/GLU Text Shader"));
	
	        terminal.fontMaterial = fontMaterial;
	
	        if(outlineMaterial == null)
	            outlineMaterial = new Material(Shader.Find("GLU/GLU Image Shader"));
	
	        terminal.outlineMaterial = outlineMaterial;
	
	        if(imageMaterial == null)
	            imageMaterial = new Material(Shader.Find("GLU/GLU Image Shader"));
	
	        terminal.imageMaterial = imageMaterial;
	
	        if(viewportMeshMaterial == null)
	            viewportMeshMaterial = new Material(Shader.Find("GLU/GLU Image Shader"));
	
	        terminal.viewportMeshMaterial = viewportMeshMaterial;
	
	        terminal.drawCursor = drawCursor;
	
	        // The terminal's own Awake runs only after all of these fields are set.
	        terminal.Awake();
	    }
	}
	
	// Input handling functions ------------------------------------------------
	private GLUBounds CalculateBounds(MeshFilter mf) {
        // Finds world-space min and max over all vertices; starting from the float extremes lets
        // the first vertex set both, and a mesh with no vertices leaves them inverted.
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
	    
	    // naive bounds calculation
        foreach(Vector3 v in mf.mesh.vertices) {
            
			Vector3 v2 = mf.transform.localToWorldMatrix.MultiplyPoint3x4(v);
			
            if(v2.x < min.x) min.x = v2.x;
            if(v2.x > max.x) max.x = v2.x;
	        
	        if(v2.y < min.y) min.y = v2.y;
            if(v2.y > max.y) max.y = v2.y;
	        
	        if(v2.z < min.z) min.z = v2.z;
            if(v2.z > max.z) max.z = v2.z;
        }
	    
	    return new GLUBounds(min, max);
	}
	
	private Vector3 GetSimpleInputPosition(out bool distanceExeeds, out bool containsInput) {
	    // If the ray misses the plane, the terminal's current cursor position is returned
	    // unchanged.
	    Vector3 lmp = terminal.input.cursorPosition;
	    distanceExeeds = false;
	    containsInput = true;
	
	    float z = 0;
	    Ray r = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
	
	    if(viewportPlane.Raycast(r, out z)) {
	    	if(z > maxDistance)
	            distanceExeeds = true;
	
	        Vector3 p = r.GetPoint(z);
	        // Undoes the object's rotation and position but not its scale.
	        p = Quaternion.Inverse(transform.rotation) * (p - transform.position);
	
	        // Maps local x and z to pixels with the mesh centre at the terminal centre and both
	        // axes reversed: width 512, meshWidth 2 and p.x 0.5 give x = 256 - 128 = 128.
	        lmp = new Vector3(terminal.width/2 - p.x * terminal.width/meshWidth, terminal.height/2 - p.z * terminal.height/meshHeight, 0);
	
	        containsInput = viewportRect.Contains(lmp);
	
	        return lmp;
	    }
	    else return lmp;
	}
	
	public Vector3 GetInputCoordinates(out bool distanceExeeds, out bool containsInput) {
		if(inputCamera == null)
			inputCamera = Camera.mainCamera;
		
		Vector3 lmp = Vector3.zero;
		distanceExeeds = false;
		// A miss returns the last hit position with containsInput false; distanceExeeds is never
		// set true in this method.
		lmp = omp;
		
		containsInput = false;
		
		if(type == GLUTerminalType.gameObject) {
			Ray r = inputCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
	   
			// Only this object's collider is tested, up to 1000 units away.
			if(collider.Raycast(r, out hit, 1000)) {
				if(hit.collider.gameObject == gameObject) {
					Vector2 tc = hit.textureCoord;
					
					// Texture coordinate times pixel size, e.g. (0.25, 0.5) on 512 by 512 gives
					// (128, 256).
					lmp = new Vector3(tc.x * width, tc.y * height);
						
					omp = lmp = lmp;
						
					containsInput = true;
				}
			}

			return lmp;
		}
		else {
			// Screen terminals use the raw mouse position and always report it as contained.
			containsInput = true;
			
	        return Input.mousePosition;
		}
	}
	
	public void OnMouseEnter() {
		GLU.hoveredTerminal = terminal;
	}
	
	/// <summary>
	/// Clears the hovered terminal whichever terminal was stored there.
	/// </summary>
	public void OnMouseExit() {
		GLU.hoveredTerminal = null;
	}
}
