// Stand-in for the Unity engine core (not the real engine): objects, components, transforms, the life cycle, coroutines, Instantiate/Destroy and scene loads, run by the player (the host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
	/// <summary>
	/// The type passed in is dropped, so AddComponent never adds the required components; Unity
	/// adds them when the component is added.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Prints the short type name, as in "Cube (GameObject)"; Unity prints the full name, as in
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Host.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Host.Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Host.Clone(original, parent, true, position, rotation); }
		public static void Destroy(Object obj) { if (!IsNull(obj)) Host.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// A child marks its root here, so the whole hierarchy outlives scene loads; Unity
			// applies DontDestroyOnLoad only to root objects and warns for a child.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, asset, keep;
		Transform transformValue;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transformValue = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transformValue.go = this;
			components.Add(transformValue);
			Host.objects.Add(this);
			foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}
		internal GameObject(Transform t) { t.go = this; transformValue = t; components.Add(t); }

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !asset && !destroyed && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Any string is compared as is here; Unity reports an error when the tag is not defined in
		/// the project.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			Host.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Host.InitSerialized(c, 0);
			if (c is Behaviour b) Host.behaviours.Add(b);
			if (activeInHierarchy && Host.loading == 0) Host.Activate(c);
			return c;
		}
		public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transformValue.children) { T found = child.gameObject.GetComponentInChildren<T>(includeInactive); if (found != null) return found; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> all = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				all.AddRange(GetComponents<T>());
				foreach (Transform child in transformValue.children) all.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return all.ToArray();
		}
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour && !c.destroyed) received |= Host.Call(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public static GameObject Find(string name)
		{
			if (name.Contains("/")) { GameObject go = Host.FindPath(name.TrimStart('/')); return go != null && go.activeInHierarchy ? go : null; }
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		internal bool enableCalled, started;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (!awoken || go == null || !go.activeInHierarchy || Host.loading > 0) return;
				if (value && !enableCalled) { enableCalled = true; Host.Call(this, "OnEnable"); }
				else if (!value && enableCalled) { enableCalled = false; Host.Call(this, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, false);
			return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName) { Host.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName); }
		public void StopCoroutine(Coroutine routine) { Host.coroutines.Remove(routine); }
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, next = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate }); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentValue;
		public Vector3 localPosition;
		Quaternion localRotationValue = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = Quaternion.Normalize(value); } }
		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentValue) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Host.ActivationChanged(gameObject, was);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotationValue * Vector3.Scale(localScale, p);
			return parentValue == null ? q : parentValue.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentValue == null ? p : parentValue.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRotationValue) * (q - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotationValue * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? TransformDirection(translation) : translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}
	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log.WriteLine(message); }
		public static void LogWarning(object message) { Host.Log.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Host.errors.Add(message?.ToString()); Host.Log.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	public static class Application
	{
		/// <summary>
		/// A fixed folder under the system temp path, the same for every run; Unity gives a folder
		/// of its own to each application.
		/// </summary>
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "sequins-data");
		/// <summary>
		/// Always true in this stub; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Only logs the URL in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// Only logs and sets Host.quit in this stub; Unity ends the running player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Host.quit = true; }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
	}

	/// <summary>The host's side of the stand-in: the player and the tests drive frames, scenes and input through it.</summary>
	public static class Host
	{
		public static TextWriter Log = Console.Out;
		public static float FrameTime = 0.02f;
		public static bool quit;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string ActiveScene = "";
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static List<string> errors = new List<string>();
		internal static int loading;
		public static List<string> Errors { get { return errors; } }
		internal class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }

		public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g.transform.parent == null && !g.asset && !g.destroyed).ToList(); } }

		/// <summary>Empties the world and the clocks (a fresh start of the program).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear(); errors.Clear();
			Time.time = Time.unscaledTime = 0; Time.frameCount = 0; Time.timeScale = 1; quit = false; ActiveScene = ""; loading = 0;
			Input.touches.Clear();
			// A fresh program has no listeners on the scripts' static events yet.
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == typeof(Host).Assembly.GetName().Name)))
				foreach (FieldInfo f in a.GetTypes().Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
		}

		/// <summary>Builds a scene now, as a scene file would hold it: Awake and OnEnable run when the builder is done.</summary>
		public static void LoadScene(string name)
		{
			if (!Scenes.ContainsKey(name)) throw new ArgumentException("No scene " + name);
			foreach (GameObject go in Roots) if (!go.keep) DestroyNow(go);
			ActiveScene = name;
			int first = objects.Count;
			loading++;
			try { Scenes[name](); } finally { loading--; }
			foreach (GameObject go in objects.Skip(first).ToList()) if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Activate(c);
		}

		/// <summary>Marks a built object as a prefab: an asset outside the scene that only Instantiate copies.</summary>
		public static GameObject Prefab(GameObject go) { go.asset = true; objects.Remove(go); foreach (Transform t in go.transform) Unlist(t); return go; }
		static void Unlist(Transform t) { objects.Remove(t.gameObject); foreach (Transform c in t) Unlist(c); }

		/// <summary>A path of names from a root; "Name[2]" picks the third of several with that name.</summary>
		public static GameObject FindPath(string path)
		{
			IEnumerable<Transform> level = Roots.Select(g => g.transform);
			Transform t = null;
			foreach (string part in path.Split('/'))
			{
				int open = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
				string name = open > 0 ? part.Substring(0, open) : part;
				int index = open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out int i) ? i : 0;
				t = level.Where(c => c.name == name).ElementAtOrDefault(index);
				if (t == null) return null;
				level = t.children;
			}
			return t.gameObject;
		}

		/// <summary>
		/// A frame here runs Start, Update, Invoke calls, coroutines, LateUpdate, end-of-frame
		/// coroutines, destruction and then queued scene loads, each frame FrameTime long; unlike
		/// Unity it never calls FixedUpdate or OnGUI.
		/// </summary>
		public static void Frame()
		{
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.unscaledTime += FrameTime;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (Behaviour b in behaviours.ToList())
				if (!b.started && Live(b))
				{
					b.started = true;
					MethodInfo m = FindMethod(b.GetType(), "Start", false);
					if (m != null && Safe(() => { object r = m.Invoke(b, null); if (r is IEnumerator e) StartCoroutine((MonoBehaviour)b, e, "Start"); })) { }
				}
			foreach (Behaviour b in behaviours.ToList()) if (b.started && Live(b)) Call(b, "Update");
			foreach (Invocation i in invokes.ToList())
			{
				if (!invokes.Contains(i) || Time.time + 1e-4f < i.next) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate < 0) invokes.Remove(i); else i.next += i.rate;
				Call(i.owner, i.method);
			}
			foreach (Coroutine c in coroutines.ToList()) if (coroutines.Contains(c) && Ready(c)) Step(c);
			foreach (Behaviour b in behaviours.ToList()) if (b.started && Live(b)) Call(b, "LateUpdate");
			endOfFrame = true;
			foreach (Coroutine c in coroutines.ToList()) if (coroutines.Contains(c) && c.wait is WaitForEndOfFrame && c.frame <= Time.frameCount) Step(c);
			endOfFrame = false;
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			var pending = loads.ToList();
			loads.Clear();
			foreach (var load in pending) { LoadScene(load.Key); load.Value.isDone = true; }
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }
		static bool Ready(Coroutine c)
		{
			if (c.wait == null) return c.frame < Time.frameCount;
			if (c.wait is WaitForSeconds) return Time.time + 1e-4f >= c.until;
			if (c.wait is WaitForSecondsRealtime) return Time.unscaledTime + 1e-4f >= c.until;
			if (c.wait is Coroutine other) return other.done || !coroutines.Contains(other);
			if (c.wait is AsyncOperation op) return op.isDone;
			return false;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.wait = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more = false;
				if (!Safe(() => more = top.MoveNext())) { c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = cur;
				c.frame = Time.frameCount + (cur is WaitForEndOfFrame && endOfFrame ? 1 : 0);
				if (cur is WaitForSeconds ws) c.until = Time.time + ws.seconds;
				if (cur is WaitForSecondsRealtime wr) c.until = Time.unscaledTime + wr.seconds;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}
		static bool endOfFrame;

		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (loading > 0 || go.asset) return;
			bool now = go.activeInHierarchy;
			if (now == was) return;
			Walk(go, now);
		}
		static void Walk(GameObject go, bool on)
		{
			if (go.activeSelf == false && on) return;
			if (on) foreach (Component c in go.components.ToList()) Activate(c);
			else
			{
				foreach (Component c in go.components.ToList()) if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
				coroutines.RemoveAll(c => c.owner != null && c.owner.go == go);
			}
			foreach (Transform t in go.transform) if (t.gameObject.activeSelf) Walk(t.gameObject, on);
		}
		internal static void Activate(Component c)
		{
			if (c.destroyed || !c.go.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy) { b.enableCalled = true; Call(b, "OnEnable"); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform t in go.transform) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				go.destroyed = true;
				go.transform.destroyed = true;
			}
			else if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				if (c is Behaviour bb) behaviours.Remove(bb);
				coroutines.RemoveAll(r => r.owner == c);
				invokes.RemoveAll(i => i.owner == c);
			}
			else o.destroyed = true;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + withArgument;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && (m.GetParameters().Length == 0 || withArgument && m.GetParameters().Length == 1))
					.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			return methods[key] = found;
		}

		/// <summary>Calls a message method by name, as Unity does; an exception is logged and play goes on.</summary>
		internal static bool Call(Component c, string name, object arg = null, bool withArgument = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name, withArgument);
			if (m == null) return false;
			Safe(() => m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null));
			return true;
		}
		/// <summary>Runs a script call; an exception is logged and play goes on.</summary>
		public static bool Safe(Action a)
		{
			try { a(); return true; }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogException(e);
				return false;
			}
		}

		// ---- Instantiate: copies the hierarchy and re-points references inside it at the copy ----
		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original is Material mat) return new Material(mat);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			loading++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToList()) if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, from.GetType(), true);
				if (parent != null) copy.transform.SetParent(parent, false);
				if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
			}
			finally { loading--; }
			if (copy.activeInHierarchy) foreach (GameObject g in copy.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList()) if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Activate(c);
			return original is GameObject ? copy : (Object)map[original];
		}
		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			Transform st = source.transform;
			Transform t = st is RectTransform ? new RectTransform() : new Transform();
			GameObject go = new GameObject(t) { name = source.name, tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
			objects.Add(go);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[source] = go; map[st] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				if (n is Behaviour nb) { nb.enabled = ((Behaviour)c).enabled; behaviours.Add(nb); }
				map[c] = n;
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) return false;
			if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return engineType || SerializableType(f.FieldType);
		}
		static bool SerializableType(Type t)
		{
			if (t.IsArray) return SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly || t.IsSerializable && t.Assembly != typeof(object).Assembly;
		}
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map, Type type, bool component)
		{
			bool engine = type.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in Fields(type))
				if (component ? Serialized(f, engine) : !f.IsStatic) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (depth > 8) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			if (t.IsValueType || !t.IsSerializable) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in Fields(t)) if (!f.IsStatic) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}

		/// <summary>Serialized lists, arrays, strings and [Serializable] class fields start non-null, as Unity's serializer leaves them.</summary>
		internal static void InitSerialized(object target, int depth)
		{
			if (depth > 4 || target.GetType().Assembly == typeof(Object).Assembly) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null || !Serialized(f, false)) continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				else if (t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) { value = Activator.CreateInstance(t); InitSerialized(value, depth + 1); }
				if (value != null) f.SetValue(target, value);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			// The scene is built in one step at the end of a Host.Frame and isDone is the only
			// progress shown; Unity loads in the background and also reports progress.
			AsyncOperation op = new AsyncOperation();
			Host.loads.Add(new System.Collections.Generic.KeyValuePair<string, AsyncOperation>(sceneName, op));
			return op;
		}
	}
}
