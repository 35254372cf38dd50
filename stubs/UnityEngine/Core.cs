// Stand-in for the Unity engine's object model and frame loop (UnityEngine), written for this
// project's build: objects, components, transforms, the frame loop with coroutines, scenes,
// resources, input, time and the application. Plain, but it runs the project's code; nothing is
// drawn or heard. Only what the project's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The engine's part that the host drives: frames, scenes and prefabs.</summary>
	public static partial class Engine
	{
		/// <summary>Builds the named scene's objects; set by the host.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Builds the named prefab (Resources path); null when there is none. Set by the host.</summary>
		public static Func<string, GameObject> PrefabBuilder;
		/// <summary>Called at the end of every frame, after coroutines (frame drivers of libraries).</summary>
		public static event Action OnFrameEnd;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static bool buildingPrefab;
		internal static string levelToLoad;
		public static string sceneName = "";

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed); } }

		/// <summary>Forgets every object, prefab and clock: a fresh engine (used between tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			objects.Clear(); destroyQueue.Clear(); prefabs.Clear(); levelToLoad = null; sceneName = "";
			Time.time = 0; Time.timeScale = 1; Time.frameCount = 0; Input.Reset(); OnFrameEnd = null;
		}

		/// <summary>Loads a scene now: ends the scene's objects (not the DontDestroyOnLoad ones) and builds the new one.</summary>
		public static void LoadScene(string name)
		{
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.dontDestroy && go.transform.root.gameObject.dontDestroy == false) go.DestroyNow();
			objects.RemoveAll(o => o.destroyed);
			sceneName = name;
			if (SceneBuilder != null) SceneBuilder(name);
		}

		/// <summary>One frame: Start, Update, agents, coroutines, destroys, then a pending level load.</summary>
		public static void Step()
		{
			Input.BeginFrame();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || go.destroyed || !go.activeInHierarchy) continue;
					if (b.enabled) Guard(b.FrameUpdate);
				}
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) mb.StepCoroutines();
			if (OnFrameEnd != null) Guard(OnFrameEnd);
			EndOfFrame();
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.fixedDeltaTime;
			if (levelToLoad != null) LoadScene(levelToLoad);
		}

		/// <summary>The scripts of a scene just loaded start as the next frame begins, before its input (a click).</summary>
		public static void StartScripts()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (!go.destroyed && go.activeInHierarchy && mb.enabled) Guard(() => mb.StartOnce());
		}

		/// <summary>As the engine does, an exception in a script is logged and the frame goes on.</summary>
		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogException(e);
			}
		}

		/// <summary>Runs frames for that much game time (at least one frame).</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
			for (int i = 0; i < frames; i++) Step();
		}

		internal static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject) ((GameObject)o).DestroyNow();
				else if (o is Component) ((Component)o).DestroyNow();
				else o.destroyed = true;
			}
			objects.RemoveAll(o => o.destroyed);
		}

		/// <summary>Every field of the behaviour and its bases, public and private.</summary>
		public static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
	}

	public partial class Object
	{
		internal bool destroyed;
		private string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// Gives the bare name; Unity also adds the type in parentheses, as in "Player
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !Engine.destroyQueue.Contains(obj)) Engine.destroyQueue.Add(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// For a child object this marks its root, so the whole hierarchy survives scene loads;
			// Unity applies DontDestroyOnLoad only to root objects and warns for others.
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, go => { go.transform.position = position; go.transform.rotation = rotation; });
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		private static Object Instantiate(Object original, Action<GameObject> place)
		{
			if (original is GameObject) return ((GameObject)original).Clone(place);
			if (original is Component) return ((Component)original).gameObject.Clone(place).GetComponent(original.GetType());
			if (original is Material) return new Material((Material)original);
			// Any other kind of object comes back as itself, not a copy, so changes made through
			// the result reach the original; Unity copies these too.
			return original;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.SceneObjects)
				if (go.activeInHierarchy) { T c = go.GetComponent<T>(true); if (c != null) return c; }
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy, prefab;
		/// <summary>What a script last asked of SetActive, if anything (the host shows it).</summary>
		public bool? setActive;
		/// <summary>Host: the object is built with all its components, as its scene file would give
		/// them, so GetComponent answers null for one it lacks, as the engine does.</summary>
		public bool complete;
		private bool _active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			prefab = Engine.buildingPrefab;
			transform = new Transform();
			Attach(transform);
			if (!prefab) Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Turning an object off stops the coroutines of its scripts and of its children's; turning it on wakes scripts not yet awake.</summary>
		public void SetActive(bool value)
		{
			setActive = value;
			// Scripts get no OnEnable or OnDisable on this path, and WakeUp sends only Awake;
			// Unity sends OnEnable or OnDisable on each change.
			if (_active == value) return;
			_active = value;
			foreach (GameObject go in SelfAndChildren())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!value) mb.StopAllCoroutines();
					else if (go.activeInHierarchy) mb.WakeUp();
				}
		}

		internal IEnumerable<GameObject> SelfAndChildren()
		{
			yield return this;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.gameObject.SelfAndChildren()) yield return g;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type, true) == null) AddComponent(r.type);
			if (c is MonoBehaviour && activeInHierarchy && !prefab) ((MonoBehaviour)c).WakeUp();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal T GetComponent<T>(bool existingOnly) where T : Object
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return null;
		}
		internal Component GetComponent(Type t, bool existingOnly)
		{
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		/// <summary>The scene files are not written: an engine component that the object lacks is
		/// added when a script asks for it, standing in for what the scene would have given it
		/// (not on an object built complete).</summary>
		public Component GetComponent(Type t)
		{
			Component c = GetComponent(t, true);
			if (c == null && !complete && BuiltIn(t)) c = AddComponent(t);
			return c;
		}
		internal static bool BuiltIn(Type t)
		{
			return t.Assembly == typeof(GameObject).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract
				&& t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t != typeof(Transform);
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject g in SelfAndChildren())
				if (g.activeInHierarchy) { T c = g.GetComponent<T>(true); if (c != null) return c; }
			return null;
		}
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			// Inactive children are included here; Unity's GetComponentsInChildren without
			// arguments skips them, as GetComponentInChildren above does in this stub.
			return SelfAndChildren().SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				found = true;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Matches the object's name only, so a path such as "Canvas/Button" finds nothing;
			// Unity's Find also accepts paths.
			return Engine.SceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here; Unity throws for it.
			return Engine.SceneObjects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		// The Unity 4 shortcuts.
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(true); } }

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform c in transform.children.ToArray()) c.gameObject.DestroyNow();
			foreach (Component c in components.ToArray()) c.DestroyNow();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			destroyed = transform.destroyed = true;
		}

		/// <summary>A copy of the object, its children and their components, with the fields copied and
		/// references inside the copied hierarchy pointed at the copy; then the copy's scripts wake.</summary>
		internal GameObject Clone(Action<GameObject> place)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool was = Engine.buildingPrefab;
			Engine.buildingPrefab = false;
			GameObject copy = CopyTree(map, null);
			Engine.buildingPrefab = was;
			copy.name = name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component) Remap((Component)o, map);
			if (place != null) place(copy);
			foreach (GameObject g in copy.SelfAndChildren())
				if (g.activeInHierarchy)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) mb.WakeUp();
			return copy;
		}
		private GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject copy = new GameObject(name);
			map[this] = copy;
			copy.tag = tag; copy.layer = layer; copy._active = _active; copy.complete = complete;
			Transform t = copy.transform;
			t.localPosition = transform.localPosition; t.localRotation = transform.localRotation; t.localScale = transform.localScale;
			map[transform] = t;
			if (parent != null) t.SetParent(parent, false);
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = c.CloneComponent();
				cc.destroyed = false;
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform ch in transform.children.ToArray()) ch.gameObject.CopyTree(map, t);
			return copy;
		}
		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					if (!ReferenceEquals(o, null) && map.ContainsKey(o)) f.SetValue(c, map[o]);
					else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
						{
							Object e = a.GetValue(i) as Object;
							if (!ReferenceEquals(e, null) && map.ContainsKey(e)) a.SetValue(map[e], i);
						}
						f.SetValue(c, a);
					}
					else if (v is IEnumerator || v is Coroutine) f.SetValue(c, null);
				}
		}
	}

	public partial class Component : Object
	{
		private GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public void SendMessage(string m, object v, SendMessageOptions o) { gameObject.SendMessage(m, v, o); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }

		/// <summary>
		/// Copies every field, private and unserialized ones too, and the copy shares lists and
		/// other reference objects with the original, apart from what Remap repoints or copies
		/// later; Unity's Instantiate copies only serialized fields and gives copied lists storage
		/// of their own.
		/// </summary>
		internal virtual Component CloneComponent() { return (Component)MemberwiseClone(); }
		internal virtual void DestroyNow()
		{
			destroyed = true;
			if (gameObject != null) gameObject.components.Remove(this);
		}
	}

	public partial class Behaviour : Component
	{
		private bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; OnEnabledChanged(); } }
		internal virtual void OnEnabledChanged() { }
		/// <summary>The component's work in one frame.</summary>
		internal virtual void FrameUpdate() { }
	}

	public partial class YieldInstruction { }
	public partial class WaitForSeconds : YieldInstruction
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal float waitUntil = float.NegativeInfinity;
		internal Coroutine waitFor;
		internal bool done;
	}

	public partial class MonoBehaviour : Behaviour
	{
		private bool awake, started;
		private List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal override Component CloneComponent()
		{
			MonoBehaviour c = (MonoBehaviour)base.CloneComponent();
			c.awake = c.started = false;
			c.coroutines = new List<Coroutine>();
			return c;
		}

		private object Call(string method)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, All | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m.Invoke(this, null);
			}
			return null;
		}

		internal void WakeUp()
		{
			if (awake || gameObject.prefab) return;
			awake = true;
			Call("Awake");
		}

		internal override void FrameUpdate()
		{
			if (StartOnce()) Call("Update");
		}

		/// <summary>Awake and Start where they have not run yet; false when they leave the script gone or off.</summary>
		internal bool StartOnce()
		{
			if (!awake) WakeUp();
			if (!started)
			{
				started = true;
				object r = Call("Start");
				if (r is IEnumerator) StartCoroutine((IEnumerator)r);
				// OnBecameVisible runs once here, right after Start; Unity sends it only when a
				// renderer of the object comes into a camera's view.
				Call("OnBecameVisible");
				if (destroyed || !enabled) return false;
			}
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && m.GetParameters().Length == (value == null ? 0 : 1))
						return Begin((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToArray()) { c.done = true; coroutines.Remove(c); }
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		/// <summary>A coroutine runs at once to its first yield, as the engine does.</summary>
		private Coroutine Begin(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { methodName = name };
			c.stack.Push(routine);
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine '" + name + "' couldn't be started because the game object is inactive!"); c.done = true; return c; }
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || destroyed) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (Time.time < c.waitUntil) continue;
				Advance(c);
			}
		}

		private void Advance(Coroutine c)
		{
			c.waitFor = null;
			c.waitUntil = float.NegativeInfinity;
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more = false;
				Engine.Guard(() => more = top.MoveNext());
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				else if (y is Coroutine) c.waitFor = (Coroutine)y;
				else if (y is WWW) { }
				// Any other yielded value, null or a WWW included, resumes on the next frame;
				// Unity keeps a coroutine that yields a WWW waiting until the download is done.
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		internal override void DestroyNow()
		{
			if (awake && !destroyed) Engine.Guard(() => Call("OnDestroy"));
			StopAllCoroutines();
			base.DestroyNow();
		}
	}

	public partial class Transform : Component
	{
		private Vector3 _localPosition = Vector3.zero, _localScale = Vector3.one;
		private Quaternion _localRotation = Quaternion.identity;
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? m : _parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(Vector3 v, Space s) { position += s == Space.Self ? rotation * v : v; }

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 euler, Space s)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (s == Space.Self) _localRotation = _localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space s)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (s == Space.Self) _localRotation = _localRotation * q; else rotation = q * rotation;
		}

		internal override void DestroyNow() { destroyed = true; }
	}

	public partial class RectTransform : Transform { }

	public static partial class Time
	{
		/// <summary>A fixed step a frame: the host's frames stand for 1/30 s each.</summary>
		public static float fixedDeltaTime = 1f / 30f;
		public static float timeScale = 1f;
		public static float time;
		public static float unscaledTime;
		public static int frameCount;
		/// <summary>
		/// One fixed step each frame, scaled by timeScale; Unity measures the real time the last
		/// frame took.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
		/// <summary>
		/// Counts the same fixed steps, so it only moves when Step runs; Unity reads the real clock
		/// since the player started.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
	}

	public static partial class Debug
	{
		public static void Log(object m) { Console.WriteLine(m); }
		public static void LogWarning(object m) { Console.WriteLine("Warning: " + m); }
		public static void LogError(object m) { Console.WriteLine("Error: " + m); }
		public static void LogException(Exception e) { Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim()); }
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WiiPlayer }

	public static partial class Application
	{
		public static bool isPlaying = true;
		public static bool isEditor = false;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Where the game keeps its files: GAME_DATA_PATH, by default the folder "save" under the working directory.</summary>
		public static string persistentDataPath { get { return Setting("GAME_DATA_PATH", "save"); } }
		/// <summary>GAME_ASSETS_PATH, by default the folder "data" under the working directory.</summary>
		public static string dataPath { get { return Setting("GAME_ASSETS_PATH", "data"); } }
		internal static string Setting(string variable, string folder)
		{
			string p = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), folder);
			Directory.CreateDirectory(p);
			return p;
		}

		/// <summary>Loads the level at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		/// <summary>
		/// Only prints the address; Unity opens it with the system's handler, such as a browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static partial class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, LeftCommand = 310,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Static input state: the host sets it for the next frame; each frame reads it.</summary>
	public static partial class Input
	{
		public static Vector3 mousePosition;
		public static string inputString = "";
		private static readonly bool[] buttons = new bool[3], buttonsNow = new bool[3], buttonsBefore = new bool[3];
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		private static string nextString = "";
		private static float nextWheel;
		private static Vector2 scroll;

		/// <summary>Host: holds a mouse button down or lets it go from the next frame on.</summary>
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
		/// <summary>Host: holds a key down or lets it go from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		/// <summary>Host: characters typed in the next frame.</summary>
		public static void Type(string text) { nextString += text; }

		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) { buttonsBefore[i] = buttonsNow[i]; buttonsNow[i] = buttons[i]; }
			keysBefore.Clear(); keysBefore.UnionWith(keysNow); keysNow.Clear(); keysNow.UnionWith(keys);
			inputString = nextString; nextString = "";
			scroll = new Vector2(0, nextWheel); nextWheel = 0;
		}
		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) buttons[i] = buttonsNow[i] = buttonsBefore[i] = false;
			keys.Clear(); keysNow.Clear(); keysBefore.Clear(); inputString = nextString = ""; nextWheel = 0;
			mousePosition = Vector3.zero;
		}

		public static bool GetMouseButton(int b) { return buttonsNow[b]; }
		public static bool GetMouseButtonDown(int b) { return buttonsNow[b] && !buttonsBefore[b]; }
		public static bool GetKey(KeyCode k) { return keysNow.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keysNow.Contains(k) && !keysBefore.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !keysNow.Contains(k) && keysBefore.Contains(k); }
		public static bool anyKey { get { return keysNow.Count > 0 || buttonsNow.Any(b => b) || inputString != ""; } }
		/// <summary>
		/// Every axis but the scroll wheel reads 0, including names that were never set up; Unity
		/// answers the configured axes and throws for an unknown name.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? scroll.y : 0; }
	}

	public partial class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static partial class Resources
	{
		/// <summary>The data folder that Resources.Load reads: "Resources" beside the program, else up from the working directory.</summary>
		public static string root
		{
			get
			{
				string p = Path.Combine(AppContext.BaseDirectory, "Resources");
				for (string d = Directory.GetCurrentDirectory(); !Directory.Exists(p) && d != null; d = Path.GetDirectoryName(d))
					p = Path.Combine(d, "Resources");
				return p;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>GameObjects come from the host's prefab builder; text assets from files under
		/// Resources/; other assets (art) are blank placeholders named after the path.</summary>
		public static Object Load(string path, Type type)
		{
			string key = (type == typeof(Object) ? "GameObject" : type.Name) + ":" + path;
			Object o;
			if (Engine.prefabs.TryGetValue(key, out o)) return o;
			o = Make(path, type);
			if (!ReferenceEquals(o, null)) Engine.prefabs[key] = o;
			return o;
		}
		private static Object Make(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject go = null;
				if (Engine.PrefabBuilder != null)
				{
					bool was = Engine.buildingPrefab;
					Engine.buildingPrefab = true;
					try { go = Engine.PrefabBuilder(path); } finally { Engine.buildingPrefab = was; }
				}
				if (go != null || type == typeof(GameObject)) return go;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string dir = Path.GetDirectoryName(Path.Combine(root, path));
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f.Length).FirstOrDefault() : null;
				if (file != null) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(Object)) return null;
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			Object a = (Object)Activator.CreateInstance(type, true);
			a.name = Path.GetFileName(path);
			// A blank texture of the size the art's coordinates are made for (the fonts' 256 x 256 atlas).
			if (a is Texture) ((Texture)a).width = ((Texture)a).height = 256;
			return a;
		}
	}

	public partial class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader; Unity gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public Texture() { width = height = 2; }
	}
	public partial class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public partial class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}
	public partial class AudioClip : Object { }

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Gives the shared material itself, so a change shows on every renderer that shares it;
		/// Unity's material property makes and returns a copy for this renderer on first use.
		/// </summary>
		public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
	}
	public partial class MeshRenderer : Renderer { }

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, since nothing actually plays; in Unity it turns false
		/// when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
	public partial class Animation : Behaviour
	{
		public string clipPlaying;
		/// <summary>
		/// Returns true for any clip name; Unity returns false when the clip cannot be played.
		/// </summary>
		public bool Play() { clipPlaying = ""; return true; }
		public bool Play(string clip) { clipPlaying = clip; return true; }
	}
	public partial class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
	}
	public partial class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		internal override Component CloneComponent()
		{
			Animator a = (Animator)base.CloneComponent();
			typeof(Animator).GetField("bools", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(a, new Dictionary<string, bool>(bools));
			return a;
		}
	}

	public partial class TextMesh : Component
	{
		public string text;
	}

	public partial struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Vector2 textureCoord;
		public Collider collider;
	}

	/// <summary>Colliders are tested as boxes: centre and size scaled by the transform, axis-aligned.</summary>
	public partial class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }

		public virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max, o = ray.origin, d = ray.direction;
			float t0 = 0, t1 = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
				float a = (lo - oi) / di, c = (hi - oi) / di;
				if (a > c) { float s = a; a = c; c = s; }
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, c);
				if (t0 > t1) return false;
			}
			// A ray that starts inside the box hits here at distance 0; Unity's raycast does not
			// detect a collider the ray starts in.
			hit.point = ray.GetPoint(t0); hit.distance = t0; hit.collider = this;
			return true;
		}
	}
	public partial class BoxCollider : Collider { }
	public partial class SphereCollider : Collider { }
	public partial class CapsuleCollider : Collider { }

	public static partial class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
		/// <summary>The nearest enabled collider of an active object that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Engine.SceneObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					RaycastHit h;
					if (c.enabled && c.Raycast(ray, out h, maxDistance) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
				}
			}
			return found;
		}
	}

	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera current;

		/// <summary>The first active, enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects)
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(true); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		/// <summary>A simple perspective projection from the transform, fieldOfView and the screen's size.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = c.x / (c.z * t * aspect), y = c.y / (c.z * t);
			return new Vector3(rect.x * Screen.width + (x + 1) * 0.5f * pixelWidth, rect.y * Screen.height + (y + 1) * 0.5f * pixelHeight, c.z);
		}
		/// <summary>The inverse of WorldToScreenPoint: the ray from the camera through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 s)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = ((s.x - rect.x * Screen.width) / pixelWidth * 2 - 1) * t * aspect;
			float y = ((s.y - rect.y * Screen.height) / pixelHeight * 2 - 1) * t;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public partial class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance, radius = 0.5f;
		public bool updateRotation = true;
		public Vector3 destination;
		private bool hasDestination;

		public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }

		/// <summary>Moves straight toward the destination at speed, stopping at stoppingDistance.</summary>
		internal override void FrameUpdate()
		{
			if (!hasDestination || !gameObject.activeInHierarchy) return;
			Vector3 p = transform.position, d = destination - p;
			d.y = 0;
			float left = d.magnitude - stoppingDistance;
			if (left <= 0) return;
			Vector3 step = d.normalized * Math.Min(left, speed * Time.deltaTime);
			transform.position = p + step;
			if (updateRotation && step.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(d);
		}
	}

	public partial class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

namespace UnityEngine.EventSystems
{
	public partial class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public partial class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public partial class Text : Graphic
	{
		public string text;
	}
	public partial class Image : Graphic
	{
	}
	public partial class Selectable : Behaviour
	{
		public bool interactable = true;
	}
	public partial class Button : Selectable { }
}
