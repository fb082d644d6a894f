/*
 * Runs a Unity scene from typed commands. The constructor resets Host and points its log, the
 * resource folder, the persistent data path and the gallery image path at the given places, then
 * registers the scenes. Load picks a scene, and Execute parses one line and dispatches it. Finger
 * commands keep one PointerEventData per finger in pointers and mirror it into Input.touches, then
 * call every enabled handler under Host's roots. Frames advances Host and ages those touches, so a
 * finger must go down before it can move or lift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SequinsPlayer
{
	/// <summary>
	/// The host's part that Unity plays: builds the scenes, runs the frames and turns typed commands
	/// into touches and clicks.
	/// </summary>
	public class Player
	{
		/// <summary>
		/// Receives every reply and echo, and also serves as Host's log.
		/// </summary>
		readonly TextWriter output;
		/// <summary>
		/// Keyed by finger id; Down creates the entry, Move reuses it to work out the delta, and Up
		/// removes it, so a second "up" for the same finger reports that the finger is not down.
		/// </summary>
		readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();

		public Player(TextWriter output, string resources, string data, string gallery = null)
		{
			this.output = output;
			Host.Reset();
			Host.Log = output;
			Resources.Folder = resources;
			// The data folder is created before persistentDataPath points at it; CreateDirectory
			// does nothing when the folder already exists.
			Directory.CreateDirectory(data);
			Application.persistentDataPath = data;
			LukeWaffel.AndroidGallery.AndroidGallery.ImagePath = gallery;
			Scenes.Register();
		}

		public bool Load(string scene)
		{
			// An unknown scene lists the registered names and returns false, and Main then exits
			// with 2.
			if (!Host.Scenes.ContainsKey(scene)) {
				output.WriteLine("no scene " + scene + "; scenes: " + string.Join(", ", Host.Scenes.Keys));
				return false;
			}
			Host.LoadScene(scene);
			output.WriteLine("scene " + scene + " loaded");
			return true;
		}

		/// <summary>Runs one command line; false when the run is over.</summary>
		public bool Execute(string line)
		{
			// Empty entries are dropped, so "  down 1  5 5" gives down, 1, 5, 5. Blank lines and
			// lines starting with '#' return before the echo, so they print nothing and keep the
			// run going.
			string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) {
				return true;
			}
			// Object names may hold spaces ("UI Root"): a path is the rest of the line, less png's file.
			string rest = line.Trim().Substring(a[0].Length).Trim();
			// For png, the last word is the file and everything before it is the path, so "png UI
			// Root/Grid out.png" gives the path "UI Root/Grid". With only one argument, the path
			// is the whole rest of the line.
			string path = a[0] == "png" && a.Length > 2 ? rest.Substring(0, rest.LastIndexOf(' ')).Trim() : rest;
			output.WriteLine("> " + line.Trim());
			try {
				switch (a[0]) {
				case "frames": Frames(a.Length > 1 ? int.Parse(a[1]) : 1); break;
				// A missing argument raises IndexOutOfRangeException and a bad number raises
				// FormatException; both are caught below and reported as bad arguments.
				case "down": Down(int.Parse(a[1]), Point(a[2], a[3])); break;
				case "move": Move(int.Parse(a[1]), Point(a[2], a[3])); break;
				case "up": Up(int.Parse(a[1])); break;
				case "click": Click(path); break;
				case "tree": Tree(path.Length > 0 ? Find(path).transform : null); break;
				case "show": Show(path); break;
				case "prefs": foreach (KeyValuePair<string, object> p in PlayerPrefs.All) output.WriteLine(p.Key + " = " + Format(p.Value)); break;
				case "png": Png(path, a[a.Length - 1]); break;
				case "load": Load(a[1]); break;
				case "quit": return false;
				default: output.WriteLine("unknown command; commands: frames N, down ID X Y, move ID X Y, up ID, click PATH, tree [PATH], show PATH, prefs, png PATH FILE, load SCENE, quit"); break;
				}
			} catch (PlayerException e) {
				output.WriteLine(e.Message);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				output.WriteLine("bad arguments: " + line.Trim());
			}
			// Game code can also end the run by setting Host.quit, for example during frames;
			// Execute then returns false.
			return !Host.quit;
		}

		class PlayerException : Exception { public PlayerException(string m) : base(m) { } }

		static Vector2 Point(string x, string y)
		{
			// The invariant culture makes "1.5" parse the same way whatever the machine's locale
			// is.
			return new Vector2(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture));
		}

		public void Frames(int count)
		{
			// A quit raised inside a frame stops the remaining frames.
			for (int i = 0; i < count && !Host.quit; i++) {
				Host.Frame();
				// After each frame, Ended touches are dropped and the rest become Stationary with
				// zero delta, so Began and Moved are each seen for exactly one frame. The loop
				// runs backwards so that RemoveAt does not skip an entry, and Touch is a struct,
				// so the changed copy has to be stored back.
				for (int t = Input.touches.Count - 1; t >= 0; t--) {
					Touch touch = Input.touches[t];
					if (touch.phase == TouchPhase.Ended) {
						Input.touches.RemoveAt(t);
						continue;
					}
					touch.phase = TouchPhase.Stationary;
					touch.deltaPosition = Vector2.zero;
					Input.touches[t] = touch;
				}
			}
		}

		static IEnumerable<T> Handlers<T>()
		{
			// GetComponentsInChildren without includeInactive skips inactive objects, and disabled
			// Behaviours are filtered out. ToList takes a snapshot, so a handler that changes the
			// hierarchy does not disturb the loop over it.
			return Host.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).Where(h => !(h is Behaviour b) || b.enabled).ToList();
		}

		/// <summary>
		/// Replaces the touch with the same fingerId or appends a new one. It also moves the mouse
		/// position, so mouse-reading code follows the last finger used.
		/// </summary>
		void SetTouch(int id, Vector2 position, Vector2 delta, TouchPhase phase)
		{
			Touch touch = new Touch { fingerId = id, position = position, deltaPosition = delta, phase = phase };
			int index = Input.touches.FindIndex(t => t.fingerId == id);
			if (index < 0) {
				Input.touches.Add(touch);
			} else {
				Input.touches[index] = touch;
			}
			Input.mousePosition = position;
		}

		void Down(int id, Vector2 position)
		{
			PointerEventData data = new PointerEventData(null) { pointerId = id, position = position, pressPosition = position };
			pointers[id] = data;
			SetTouch(id, position, Vector2.zero, TouchPhase.Began);
			foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>()) Host.Safe(() => h.OnPointerDown(data));
		}

		void Move(int id, Vector2 position)
		{
			PointerEventData data = Pointer(id);
			// Down at (100, 100) followed by a move to (130, 90) gives a delta of (30, -10); the
			// same delta goes into the touch.
			data.delta = position - data.position;
			data.position = position;
			SetTouch(id, position, data.delta, TouchPhase.Moved);
			foreach (IDragHandler h in Handlers<IDragHandler>()) Host.Safe(() => h.OnDrag(data));
		}

		void Up(int id)
		{
			PointerEventData data = Pointer(id);
			// The touch stays as Ended until the next frame removes it.
			SetTouch(id, data.position, Vector2.zero, TouchPhase.Ended);
			foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>()) Host.Safe(() => h.OnPointerUp(data));
			// The entry is removed only after the handlers have run, so they still receive its
			// data.
			pointers.Remove(id);
		}

		PointerEventData Pointer(int id)
		{
			PointerEventData data;
			if (!pointers.TryGetValue(id, out data)) {
				throw new PlayerException("finger " + id + " is not down");
			}
			return data;
		}

		static GameObject Find(string path)
		{
			GameObject go = Host.FindPath(path);
			if (go == null) {
				throw new PlayerException("no object " + path + " (see tree)");
			}
			return go;
		}

		/// <summary>An NGUI click: "OnClick" to the object's components, as UICamera sends it.</summary>
		void Click(string path)
		{
			// Only an inactive object or a disabled collider stops the click. An object with no
			// collider still gets "OnClick", which SendMessage delivers to that object's
			// components alone.
			GameObject go = Find(path);
			Collider collider = go.GetComponent<Collider>();
			if (!go.activeInHierarchy) {
				output.WriteLine(path + " is not active: nothing to click");
			} else if (collider != null && !collider.enabled) {
				output.WriteLine(path + " takes no clicks (collider disabled)");
			} else {
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		void Tree(Transform root)
		{
			if (root == null) {
				foreach (GameObject go in Host.Roots) Tree(go.transform, "");
			} else {
				Tree(root, "");
			}
		}

		void Tree(Transform t, string indent)
		{
			// Only activeSelf is flagged, so the children of an inactive object show no mark of
			// their own.
			output.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
			foreach (Transform child in t) Tree(child, indent + "  ");
		}

		void Show(string path)
		{
			GameObject go = Find(path);
			Transform t = go.transform;
			output.WriteLine(path + ": active " + go.activeSelf + ", in hierarchy " + go.activeInHierarchy + ", tag " + go.tag);
			output.WriteLine("  position " + t.position + ", local " + t.localPosition + ", euler " + t.localEulerAngles + ", rotation " + t.rotation + ", scale " + t.localScale);
			foreach (Component c in go.GetComponents<Component>()) {
				if (c is Transform) continue;
				output.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
				// Walks from the concrete type up to the Unity base types, leaving those base
				// types' members out; DeclaredOnly lists each member once, at the level that
				// declares it.
				for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
						output.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
					}
					foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
						// Reading Renderer.material would give the renderer its own copy.
						if (p.CanRead && p.GetIndexParameters().Length == 0 && !(c is Renderer && p.Name == "material")) {
							output.WriteLine("    " + p.Name + " = " + Format(p.GetValue(c)));
						}
					}
				}
			}
		}

		/// <summary>
		/// Unity objects are tested first, because a destroyed object compares false and prints
		/// "null". Strings are tested before IEnumerable because a string is enumerable. Lists show
		/// at most 12 items, so 20 items print the first 12 followed by ", … 20 in all".
		/// Serializable classes are expanded field by field, recursively.
		/// </summary>
		static string Format(object value)
		{
			if (value is UnityEngine.Object o) {
				return o ? o.name : "null";
			}
			if (value == null) {
				return "null";
			}
			if (value is string s) {
				return "\"" + s + "\"";
			}
			if (value is float f) {
				return f.ToString("0.###", CultureInfo.InvariantCulture);
			}
			if (value is IEnumerable list) {
				List<string> items = list.Cast<object>().Select(Format).ToList();
				return "[" + string.Join(", ", items.Take(12)) + (items.Count > 12 ? ", … " + items.Count + " in all" : "") + "]";
			}
			if (value.GetType().IsClass && value.GetType().IsSerializable && !(value is Delegate)) {
				return "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + " = " + Format(f.GetValue(value)))) + "}";
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		void Png(string path, string file)
		{
			GameObject go = Find(path);
			// Shown looks in order at a widget's mainTexture, a SpriteRenderer's sprite, a UI
			// Image's sprite and finally the renderer's shared material.
			Texture2D texture = Shown(go) as Texture2D;
			if (texture == null) {
				throw new PlayerException(path + " shows no texture");
			}
			// A relative file name is written relative to the current directory.
			File.WriteAllBytes(file, texture.EncodeToPNG());
			output.WriteLine("wrote " + file + " (" + texture.width + "x" + texture.height + ")");
		}

		static Texture Shown(GameObject go)
		{
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget != null && widget.mainTexture != null) return widget.mainTexture;
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null) return sprite.sprite.texture;
			UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
			if (image != null && image.sprite != null) return image.sprite.texture;
			Renderer renderer = go.GetComponent<Renderer>();
			return renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.mainTexture : null;
		}
	}
}
