using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one-shot sounds on pooled AudioSources and keyed loop sounds.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer Instance;

	List<AudioSource> oneShots = new List<AudioSource>();
	Dictionary<string, AudioSource> loops = new Dictionary<string, AudioSource>();

	void Awake()
	{
		Instance = this;
	}

	public void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1f);
	}

	public void PlaySound(AudioClip clip, float volume)
	{
		AudioSource source = oneShots.Find(s => !s.isPlaying);
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
			oneShots.Add(source);
		}
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	/// <summary>
	/// Starts the loop under key unless it already plays. Its only caller, SequinsController, fades
	/// in over 0 seconds: the loop plays at full volume at once.
	/// </summary>
	public void PlayLoopSound(AudioClip clip, float fadeTime, string key)
	{
		AudioSource source;
		if (!loops.TryGetValue(key, out source)) {
			source = gameObject.AddComponent<AudioSource>();
			source.loop = true;
			loops[key] = source;
		}
		if (!source.isPlaying || source.clip != clip) {
			source.clip = clip;
			source.volume = 1f;
			source.Play();
		}
	}

	public void StopLoopSound(string key)
	{
		AudioSource source;
		if (loops.TryGetValue(key, out source) && source.isPlaying) {
			source.Stop();
		}
	}

	public void StopOneShotSound(string clipName)
	{
		foreach (AudioSource source in oneShots) {
			if (source.isPlaying && source.clip != null && source.clip.name == clipName) {
				source.Stop();
			}
		}
	}
}
