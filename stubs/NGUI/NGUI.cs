// Replacement for the NGUI UI kit (third-party, not on NuGet): only the members the game calls, working.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Clones the prefab under the parent, keeping the prefab's local position, rotation and scale; the clone takes the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab, parent.transform);
		go.layer = parent.layer;
		return go;
	}
}

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	/// <summary>The texture the widget shows (none for a plain widget).</summary>
	public virtual Texture mainTexture { get { return null; } set { } }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public override Texture mainTexture { get { return sprite2D != null ? sprite2D.texture : null; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

/// <summary>Lays its active children out in cells. Enabling it lays them out again on the next Update, after which it disables itself.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells per row (Horizontal) or column (Vertical); 0 means no limit.</summary>
	public int maxPerLine = 0;
	public bool hideInactive = true;

	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			Vector3 p = t.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
				if (cellHeight > 0) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
			}
			else
			{
				int along = maxPerLine > 0 ? i % maxPerLine : i, line = maxPerLine > 0 ? i / maxPerLine : 0;
				if (arrangement == Arrangement.Vertical) { int s = along; along = line; line = s; }
				p.x = along * cellWidth;
				p.y = -line * cellHeight;
			}
			t.localPosition = p;
			i++;
		}
	}
}

/// <summary>No dragging or spring is simulated: the view stays where it was placed.</summary>
public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;
	Vector3 startPosition;

	void Awake() { startPosition = transform.localPosition; }

	public void DisableSpring() { }

	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		transform.localPosition = startPosition;
	}
}

/// <summary>Receives "OnClick" (sent by the host as NGUI's UICamera does) and runs its onClick delegates while enabled.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Sprite normalSprite2D;

	/// <summary>Enabled and, if it has a collider, that collider enabled.</summary>
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Switches the target on when clicked: a scene's way to activate an object from a button.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;

	void OnClick()
	{
		if (target != null) target.SetActive(true);
	}
}

/// <summary>A call kept as a target component and a method name, so an Instantiate'd copy calls the clone's component.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	/// <summary>Only for callbacks whose target is not a component (static methods, closures).</summary>
	[NonSerialized] Callback plainCall;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		if (call != null && call.Target is MonoBehaviour mb) { target = mb; methodName = call.Method.Name; }
		else plainCall = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	/// <summary>Calls the method (public or private, no parameters) on the target; false when there is nothing to call.</summary>
	public bool Execute()
	{
		if (plainCall != null) { plainCall(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); return true; }
		}
		Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) if (list[i] != null) list[i].Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}
}

/// <summary>Runs from 0 to 1 (or back) over duration in Update, applying animationCurve.Evaluate(factor); at the end it applies the last value and disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	public bool ignoreTimeScale = true;
	public float duration = 1f;
	public float tweenFactor;
	float direction = 1f;

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		tweenFactor = duration > 0f ? Mathf.Clamp01(tweenFactor + direction * dt / duration) : (direction > 0f ? 1f : 0f);
		if (tweenFactor > 0.9999f) tweenFactor = 1f; else if (tweenFactor < 0.0001f) tweenFactor = 0f;
		Sample();
		if (direction > 0f ? tweenFactor >= 1f : tweenFactor <= 0f) enabled = false;
	}

	void Sample() { OnUpdate(animationCurve != null ? animationCurve.Evaluate(tweenFactor) : tweenFactor); }

	protected abstract void OnUpdate(float value);

	/// <summary>Goes back to the start of the current direction and applies that value.</summary>
	public void ResetToBeginning()
	{
		tweenFactor = direction > 0f ? 0f : 1f;
		Sample();
	}

	public void PlayForward() { Play(true); }

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}
}

/// <summary>Lerps the Euler angles (not the rotation), so several turns are played out.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float value) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, value)); }
}

/// <summary>Drives the alpha of the UIWidget on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float plainValue = 1f;

	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color.a : plainValue; }
		set { plainValue = value; UIWidget w = GetComponent<UIWidget>(); if (w != null) { Color c = w.color; c.a = value; w.color = c; } }
	}

	protected override void OnUpdate(float v) { value = from + (to - from) * v; }
}

public class UICamera : MonoBehaviour
{
	/// <summary>The UI camera of the scene, set by the host.</summary>
	public static Camera currentCamera;
}
