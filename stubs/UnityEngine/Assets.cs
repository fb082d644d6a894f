// Stand-in for Unity's asset and data APIs (not the real engine): textures, sprites, materials, Resources, PlayerPrefs, JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using BigGustave;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; }
		public virtual int height { get; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		int w, h;
		Color[] px;
		public TextureFormat format;
		public override int width => w;
		public override int height => h;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { format = textureFormat; Init(width, height); }
		void Init(int width, int height) { w = width; h = height; px = new Color[w * h]; Array.Fill(px, Color.white); }
		static Texture2D white;
		public static Texture2D whiteTexture => white ??= new Texture2D(4, 4) { name = "UnityWhite" };

		/// <summary>
		/// Coordinates outside the texture are always clamped to the edge here, and an empty
		/// texture gives clear. Unity instead clamps or repeats them according to the texture's
		/// wrapMode, which this stub ignores.
		/// </summary>
		public Color GetPixel(int x, int y) => w == 0 || h == 0 ? Color.clear : px[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = c; }
		public Color[] GetPixels() => (Color[])px.Clone();
		public Color[] GetPixels(int x, int y, int bw, int bh)
		{
			Check(x, y, bw, bh);
			var r = new Color[bw * bh];
			for (int j = 0; j < bh; j++) Array.Copy(px, (y + j) * w + x, r, j * bw, bw);
			return r;
		}
		public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);
		public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
		{
			Check(x, y, bw, bh);
			if (colors == null || colors.Length < bw * bh) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < bh; j++) Array.Copy(colors, j * bw, px, (y + j) * w + x, bw);
		}
		void Check(int x, int y, int bw, int bh)
		{
			if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h) throw new ArgumentException("Texture rectangle is out of bounds");
		}
		/// <summary>
		/// Unity uploads the pixels to the GPU here. This stub keeps pixels only in memory, so both
		/// overloads do nothing and changes are already visible to GetPixels.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// No renderer: the "screen" is blank black.
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.black);
		}
		public byte[] EncodeToPNG()
		{
			var b = PngBuilder.Create(w, h, true);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; b.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, h - 1 - y); }
			return b.Save();
		}
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); } catch (Exception) { return false; }
			Init(png.Width, png.Height);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) { var p = png.GetPixel(x, h - 1 - y); px[y * w + x] = new Color32(p.R, p.G, p.B, p.A); }
			return true;
		}
		internal static Texture2D FromPng(string file)
		{
			if (!File.Exists(file)) return null;
			var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
			return t.LoadImage(File.ReadAllBytes(file)) ? t : null;
		}
	}

	public static class Graphics
	{
		public static void CopyTexture(Texture src, Texture dst)
		{
			if (!(src is Texture2D s) || !(dst is Texture2D d) || s.width != d.width || s.height != d.height) throw new ArgumentException("CopyTexture: textures must be Texture2D of the same size");
			d.SetPixels(s.GetPixels());
		}
	}

	public class Sprite : Object
	{
		Vector2 np;
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Vector2 pivot => new Vector2(np.x * rect.width, np.y * rect.height);
		public Bounds bounds => new Bounds(new Vector3((0.5f - np.x) * rect.width, (0.5f - np.y) * rect.height) / pixelsPerUnit, new Vector3(rect.width, rect.height) / pixelsPerUnit);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { texture = texture, rect = rect, np = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, whereas Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
		public void SetFloat(string n, float f) => props[n] = f;
		public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0;
		public void SetColor(string n, Color c) => props[n] = c;
		public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.clear;
	}

	public class Mesh : Object { }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}

	public static class Resources
	{
		public static string Folder;
		public static Object Load(string path) => Load(path, null);
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		/// <summary>
		/// Unity loads any asset type from Resources folders. This stub only reads Folder/path.png
		/// and gives a Texture2D, or a Sprite at 100 pixels per unit. It gives null for other
		/// types, a missing or unreadable file, or an unset Folder.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (Folder == null || path == null) return null;
			bool sprite = type == typeof(Sprite);
			if (!sprite && type != null && type != typeof(Texture2D) && type != typeof(Texture) && type != typeof(Object)) return null;
			var t = Texture2D.FromPng(Path.Combine(Folder, path + ".png"));
			if (t == null) return null;
			t.name = path.Substring(path.LastIndexOf('/') + 1);
			if (!sprite) return t;
			var s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100);
			s.name = t.name;
			return s;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> data = new Dictionary<string, object>();
		static string loadedFrom;
		static string File_ => Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, object> D
		{
			get
			{
				string f = File_;
				if (f != loadedFrom)
				{
					loadedFrom = f; data = new Dictionary<string, object>();
					if (f != null && File.Exists(f))
						try
						{
							foreach (var p in JsonDocument.Parse(File.ReadAllText(f)).RootElement.EnumerateObject())
							{
								var v = p.Value.GetProperty("value");
								string t = p.Value.GetProperty("type").GetString();
								data[p.Name] = t == "int" ? v.GetInt32() : t == "float" ? v.GetSingle() : (object)v.GetString();
							}
						}
						catch (Exception) { }
				}
				return data;
			}
		}
		/// <summary>
		/// Every set writes the whole JSON file at once, whereas Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object v) { D[key] = v; Save(); }
		public static void Save()
		{
			var d = D;
			if (loadedFrom == null) return;
			var o = new JsonObject();
			foreach (var kv in d.OrderBy(k => k.Key, StringComparer.Ordinal))
				o[kv.Key] = kv.Value switch
				{
					int i => new JsonObject { ["type"] = "int", ["value"] = i },
					float f => new JsonObject { ["type"] = "float", ["value"] = f },
					_ => new JsonObject { ["type"] = "string", ["value"] = (string)kv.Value }
				};
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
		public static void SetInt(string key, int v) => Set(key, v);
		public static void SetFloat(string key, float v) => Set(key, v);
		public static void SetString(string key, string v) => Set(key, v ?? "");
		public static int GetInt(string key, int def = 0) => D.TryGetValue(key, out var v) && v is int i ? i : def;
		public static float GetFloat(string key, float def = 0) => D.TryGetValue(key, out var v) && v is float f ? f : def;
		public static string GetString(string key, string def = "") => D.TryGetValue(key, out var v) && v is string s ? s : def;
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }
		public static IEnumerable<KeyValuePair<string, object>> All => D.OrderBy(k => k.Key, StringComparer.Ordinal).ToList();
	}

	public static class JsonUtility
	{
		const int MaxDepth = 10;
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var sb = new StringBuilder();
			Type t = obj.GetType();
			if (IsLeaf(t) || List(t) != null) sb.Append("{}");
			else WriteObj(sb, obj, t, prettyPrint, 0);
			return sb.ToString();
		}
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
			return ReadObj(Parse(json), type, null, 0);
		}
		public static void FromJsonOverwrite(string json, object target)
		{
			if (string.IsNullOrEmpty(json) || target == null) return;
			ReadObj(Parse(json), target.GetType(), target, 0);
		}
		static JsonElement Parse(string json)
		{
			try { return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }).RootElement; }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
		}

		static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);
		static Type List(Type t) => t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		static bool IsComposite(Type t) => !t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericTypeDefinition && t != typeof(object)
			&& ((t.Attributes & TypeAttributes.Serializable) != 0 || (t.IsValueType && t.Namespace == "UnityEngine"));
		static bool CanSerialize(Type t)
		{
			if (IsLeaf(t)) return true;
			var e = List(t);
			return e != null ? List(e) == null && CanSerialize(e) : IsComposite(t);
		}
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			var chain = new List<Type>();
			for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
				if (b.IsValueType || b.Assembly != typeof(JsonUtility).Assembly) chain.Insert(0, b);
			foreach (var b in chain)
				foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField")) && CanSerialize(f.FieldType))
						yield return f;
		}
		static object Create(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static void NewLine(StringBuilder sb, bool pretty, int indent) { if (pretty) sb.Append('\n').Append(' ', indent * 4); }
		static void WriteObj(StringBuilder sb, object o, Type t, bool pretty, int depth)
		{
			o ??= Create(t);
			sb.Append('{');
			bool first = true;
			foreach (var f in Fields(t))
			{
				if (depth >= MaxDepth && !IsLeaf(f.FieldType)) continue;
				if (!first) sb.Append(',');
				first = false;
				NewLine(sb, pretty, depth + 1);
				WriteStr(sb, f.Name);
				sb.Append(pretty ? ": " : ":");
				WriteVal(sb, f.GetValue(o), f.FieldType, pretty, depth + 1);
			}
			if (!first) NewLine(sb, pretty, depth);
			sb.Append('}');
		}
		static void WriteVal(StringBuilder sb, object v, Type t, bool pretty, int depth)
		{
			var inv = CultureInfo.InvariantCulture;
			if (t == typeof(string)) WriteStr(sb, (string)v ?? "");
			else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
			else if (t.IsEnum) sb.Append(Convert.ToInt64(v));
			else if (t == typeof(float) || t == typeof(double))
			{
				string s = t == typeof(float) ? ((float)v).ToString("R", inv) : ((double)v).ToString("R", inv);
				sb.Append(s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? s + ".0" : s);
			}
			else if (IsLeaf(t)) sb.Append(Convert.ToString(v, inv));
			else if (List(t) is Type et)
			{
				sb.Append('[');
				int n = 0;
				if (v != null)
					foreach (var item in (IEnumerable)v)
					{
						if (n++ > 0) sb.Append(',');
						NewLine(sb, pretty, depth + 1);
						WriteVal(sb, item, et, pretty, depth + 1);
					}
				if (n > 0) NewLine(sb, pretty, depth);
				sb.Append(']');
			}
			else WriteObj(sb, v, t, pretty, depth);
		}
		static void WriteStr(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default: if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
				}
			sb.Append('"');
		}

		static object ReadObj(JsonElement e, Type t, object target, int depth)
		{
			object o = target ?? Create(t);
			if (e.ValueKind != JsonValueKind.Object) return o;
			foreach (var f in Fields(t))
				if (e.TryGetProperty(f.Name, out var v) && (depth < MaxDepth || IsLeaf(f.FieldType)))
					f.SetValue(o, ReadVal(v, f.FieldType, f.GetValue(o), depth + 1));
			return o;
		}
		static object ReadVal(JsonElement e, Type t, object cur, int depth)
		{
			var k = e.ValueKind;
			if (t == typeof(string)) return k == JsonValueKind.String ? e.GetString() : k == JsonValueKind.Null ? "" : e.GetRawText();
			if (t == typeof(bool)) return k == JsonValueKind.True || (k == JsonValueKind.Number && e.GetDouble() != 0);
			if (IsLeaf(t))
			{
				if (k != JsonValueKind.Number) return cur;
				Type nt = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
				object n = nt == typeof(float) ? e.GetSingle() : nt != typeof(double) && e.TryGetInt64(out long l) ? Convert.ChangeType(l, nt) : Convert.ChangeType(e.GetDouble(), nt);
				return t.IsEnum ? Enum.ToObject(t, n) : n;
			}
			if (List(t) is Type et)
			{
				var items = new List<object>();
				if (k == JsonValueKind.Array)
					foreach (var item in e.EnumerateArray()) items.Add(ReadVal(item, et, et.IsValueType ? Activator.CreateInstance(et) : null, depth + 1));
				if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < a.Length; i++) a.SetValue(items[i], i); return a; }
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in items) list.Add(x);
				return list;
			}
			return ReadObj(e, t, t.IsValueType ? cur : null, depth);
		}
	}
}
