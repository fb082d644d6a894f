// Stand-ins for the outside services and plug-ins (ads, analytics, the Android gallery, GameToolkit localization): plain, only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	/// <summary>Only here so that `using UnityEngine.Advertisements;` compiles; no ads are shown.</summary>
	internal static class Advertisement { }
}

/// <summary>Ad service stand-in: shows nothing.</summary>
public class AdMob : MonoBehaviour
{
	public static AdMob Instance;
	/// <summary>False unless a test sets it.</summary>
	public bool intBannerCanShow;

	void Awake() { Instance = this; }

	public void ShowInterstitialBanner() { Debug.Log("AdMob: interstitial (stand-in, nothing shown)"); }
}

namespace Pet
{
	/// <summary>Analytics service stand-in: keeps the events and writes each to the log.</summary>
	public class Analytics : MonoBehaviour
	{
		public static Analytics Instance;
		public List<AnalitycsEvent> events = new List<AnalitycsEvent>();

		void Awake() { Instance = this; }

		public void AddLog(AnalitycsEvent e)
		{
			events.Add(e);
			Debug.Log("Analytics: " + e.name);
		}
	}

	public class AnalitycsEvent
	{
		public string name;
		public AnalitycsEvent(string name) { this.name = name; }
	}
}

namespace LukeWaffel.AndroidGallery
{
	/// <summary>Device plug-in stand-in: the "gallery" returns the PNG file named by the host's ImagePath.</summary>
	public class AndroidGallery
	{
		static AndroidGallery instance;
		public static AndroidGallery Instance { get { return instance ?? (instance = new AndroidGallery()); } }
		/// <summary>The image file the gallery gives back (a host setting); null means the user picks nothing.</summary>
		public static string ImagePath;
		Texture2D picture;

		/// <summary>Loads the picture and calls back; with no picture to give, logs that and does not call back.</summary>
		public void OpenGallery(Action callback)
		{
			if (string.IsNullOrEmpty(ImagePath) || !File.Exists(ImagePath))
			{
				Debug.Log("AndroidGallery: no picture chosen");
				return;
			}
			picture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(ImagePath) };
			picture.LoadImage(File.ReadAllBytes(ImagePath));
			Debug.Log("AndroidGallery: picked " + ImagePath + " (" + picture.width + "x" + picture.height + ")");
			if (callback != null) callback();
		}

		public Sprite GetSprite()
		{
			if (picture == null) return null;
			Sprite sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));
			sprite.name = picture.name;
			return sprite;
		}
	}
}

namespace GameToolkit.Localization
{
	public class Language
	{
		public string Name;
		public string Code;
		public Language(string name, string code) { Name = name; Code = code; }
		public override string ToString() { return Name; }
	}

	public class LocalizationSettings
	{
		static LocalizationSettings instance;
		public static LocalizationSettings Instance { get { return instance ?? (instance = new LocalizationSettings()); } }
		public List<Language> AvailableLanguages = new List<Language> { new Language("English", "en"), new Language("Russian", "ru") };
	}

	public class Localization
	{
		static Localization instance;
		public static Localization Instance { get { return instance ?? (instance = new Localization()); } }
		Language current;

		public Language CurrentLanguage
		{
			get { return current ?? (current = LocalizationSettings.Instance.AvailableLanguages[0]); }
			set { current = value; Debug.Log("Language: " + value); }
		}
	}
}
