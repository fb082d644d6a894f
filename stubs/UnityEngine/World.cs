// Stand-in for Unity's physics, cameras, input, event system, renderers, sound and particles (not the real engine): no rendering; devices keep their state and write what they play to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>
	/// Minimal engine pieces that a host drives. Physics tests each enabled collider on active
	/// objects in Host.objects through that collider's own ray cast. Cameras map screen points to
	/// world points using the fixed Screen size. Audio and particle components only keep flags and
	/// times and write what they do to the log through Debug.Log.
	/// </summary>
	public class RectTransform : Transform { }

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable fields in this stub, whereas Unity's Screen.width and height
		/// are read-only and report the real display size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual bool Cast(Ray ray, float radius, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override bool Cast(Ray ray, float radius, out float distance)
		{
			Vector3 s = transform.lossyScale;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			distance = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				float grow = radius / Mathf.Max(Mathf.Abs(s[axis]), 1e-6f);
				float min = center[axis] - Mathf.Abs(size[axis]) / 2 - grow, max = center[axis] + Mathf.Abs(size[axis]) / 2 + grow;
				if (Mathf.Abs(d[axis]) < 1e-9f) { if (o[axis] < min || o[axis] > max) return false; continue; }
				float t1 = (min - o[axis]) / d[axis], t2 = (max - o[axis]) / d[axis];
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			if (enter > exit || exit < 0) return false;
			distance = Mathf.Max(enter, 0);
			return radius > 0 || enter >= 0;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool Cast(Ray ray, float castRadius, out float distance)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint(center);
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) + castRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			distance = 0;
			if (disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0) { if (castRadius <= 0 || -b + Mathf.Sqrt(disc) < 0) return false; t = 0; }
			distance = t;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		/// <summary>
		/// An unknown name is appended and its new index returned, whereas Unity returns -1 for a
		/// layer name that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public static class Physics
	{
		static IEnumerable<RaycastHit> Hits(Ray ray, float radius, float maxDistance)
		{
			foreach (GameObject go in Host.objects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
					if (c.enabled && c.Cast(ray, radius, out float d) && d <= maxDistance)
						yield return new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
		}
		/// <summary>
		/// Colliders on every layer are tested, whereas Unity's default raycast mask skips the
		/// Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = Hits(ray, 0, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity) { return Raycast(ray, out RaycastHit hit, maxDistance); }
		/// <summary>
		/// Each hit's point is where the centre of the cast sphere stops on the ray, whereas Unity
		/// reports the contact point on the collider's surface.
		/// </summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity)
		{
			return Hits(new Ray(origin, direction), radius, maxDistance).ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor = Color.black;
		public static Camera main { get { return Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		Vector3 Offset(Vector3 screen)
		{
			float halfH = orthographic ? orthographicSize : screen.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((screen.x - Screen.width / 2f) / (Screen.height / 2f) * halfH, (screen.y - Screen.height / 2f) / (Screen.height / 2f) * halfH, screen.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { Vector3 o = Offset(position); return transform.position + transform.right * o.x + transform.up * o.y + transform.forward * o.z; }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(local.x / halfH * Screen.height / 2f + Screen.width / 2f, local.y / halfH * Screen.height / 2f + Screen.height / 2f, local.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0);
			if (cam == null) return true;
			Ray ray = cam.ScreenPointToRay(screenPoint);
			Vector3 normal = rect.forward;
			float along = Vector3.Dot(ray.direction, normal);
			if (Mathf.Abs(along) < 1e-6f) return false;
			worldPoint = ray.GetPoint(Vector3.Dot(rect.position - ray.origin, normal) / along);
			return true;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>The touches the host feeds in.</summary>
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material sharedMaterial;
		bool ownMaterial;
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		Vector2? sizeValue;
		public Vector2 size
		{
			get { return sizeValue ?? (sprite == null ? Vector2.zero : new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit)); }
			set { sizeValue = value; }
		}
	}

	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

	public class ParticleSystem : Component
	{
		public float time;
		public bool isPlaying;
		public void Play() { isPlaying = true; Debug.Log("Particles " + name + ": play"); }
		public void Stop() { isPlaying = false; }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
			Debug.Log("Particles " + name + ": simulated to " + time.ToString("0.00") + " s");
		}
	}

	public static class AudioListener
	{
		static float volumeValue = 1;
		public static float volume { get { return volumeValue; } set { volumeValue = value; Debug.Log("AudioListener.volume = " + value); } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool muteValue, playing;
		float startTime;
		public bool mute { get { return muteValue; } set { muteValue = value; Debug.Log("Audio " + name + ": mute " + value); } }
		public bool isPlaying { get { return playing && (loop || clip == null || Time.time < startTime + clip.length); } }
		public void Play() { playing = true; startTime = Time.time; Debug.Log("Audio " + name + ": play " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "")); }
		public void Stop() { if (isPlaying) Debug.Log("Audio " + name + ": stop " + (clip == null ? "nothing" : clip.name)); playing = false; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { Debug.Log("Audio " + name + ": one shot " + (oneShot == null ? "nothing" : oneShot.name) + " at " + volumeScale.ToString("0.##")); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; public Color color = Color.white; }
	public class Image : MonoBehaviour { public Sprite sprite; public Color color = Color.white; }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { public static EventSystem current; }
	public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
	public class PointerEventData : BaseEventData
	{
		public int pointerId;
		public Vector2 position, delta, pressPosition;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
