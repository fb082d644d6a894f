using UnityEngine;

/// <summary>
/// Becomes ready once interval seconds of play have passed since the rate-us dialog was last shown.
/// </summary>
public class RateUsDialogTimer : MonoBehaviour
{
	public static RateUsDialogTimer Instance;

	public float interval = 300f;
	public bool ready;
	float timer;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (!ready) {
			timer += Time.unscaledDeltaTime;
			ready = timer >= interval;
		}
	}

	public void Restart()
	{
		ready = false;
		timer = 0;
	}
}
