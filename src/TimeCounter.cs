using UnityEngine;

public enum TimeCounterType { None, AllModes }

/// <summary>
/// Counts play time for the type in force and keeps it under "PlayTime" + type.
/// </summary>
public class TimeCounter : MonoBehaviour
{
	public static TimeCounter Instance;

	public TimeCounterType type;
	public float seconds;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (type != TimeCounterType.None) {
			seconds += Time.unscaledDeltaTime;
		}
	}

	public void ChangeType(TimeCounterType newType)
	{
		Save();
		type = newType;
		seconds = 0;
	}

	void OnDestroy()
	{
		Save();
	}

	void Save()
	{
		if (type != TimeCounterType.None) {
			string key = "PlayTime" + type;
			PlayerPrefs.SetFloat(key, PlayerPrefs.GetFloat(key, 0) + seconds);
		}
	}
}
