using System;
using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// What the scene builders share: objects, cameras, NGUI widgets and buttons, the sequin pattern.
	/// </summary>
	public static class Kit
	{
		// The NGUI root sits away from the board, so only the UI camera's rays reach its colliders.
		public static readonly Vector3 UiOrigin = new Vector3(1000, 0, 0);
		public const float UiScale = 2f / 1280;

		public static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) {
				go.transform.SetParent(parent.transform, false);
			}
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static Camera Cam(string name, Vector3 position, float size, string tag = "Untagged")
		{
			GameObject go = Obj(name);
			go.tag = tag;
			go.transform.position = position;
			Camera cam = go.AddComponent<Camera>();
			cam.orthographicSize = size;
			return cam;
		}

		/// <summary>The NGUI root with its camera, which becomes UICamera.currentCamera.</summary>
		public static GameObject UiRoot(out Camera uiCamera)
		{
			GameObject root = Obj("UI Root");
			root.transform.position = UiOrigin;
			root.transform.localScale = new Vector3(UiScale, UiScale, UiScale);
			uiCamera = Cam("Camera", UiOrigin - new Vector3(0, 0, 10), 1);
			uiCamera.transform.SetParent(root.transform, true);
			uiCamera.gameObject.AddComponent<UICamera>();
			UICamera.currentCamera = uiCamera;
			return root;
		}

		/// <summary>An NGUI widget at x, y pixels from the root's centre.</summary>
		public static T Widget<T>(string name, GameObject parent, float x = 0, float y = 0, int width = 100, int height = 100) where T : UIWidget
		{
			GameObject go = Obj(name, parent);
			go.transform.localPosition = new Vector3(x, y, 0);
			T widget = go.AddComponent<T>();
			widget.width = width;
			widget.height = height;
			return widget;
		}

		/// <summary>A sprite button with a collider; each callback is kept as target and method name.</summary>
		public static UIButton Button(string name, GameObject parent, float x, float y, params EventDelegate.Callback[] onClick)
		{
			UI2DSprite sprite = Widget<UI2DSprite>(name, parent, x, y);
			sprite.gameObject.AddComponent<BoxCollider>().size = new Vector3(sprite.width, sprite.height, 0);
			UIButton button = sprite.gameObject.AddComponent<UIButton>();
			foreach (EventDelegate.Callback call in onClick) {
				button.onClick.Add(new EventDelegate(call));
			}
			return button;
		}

		public static UILabel Label(string name, GameObject parent, string text, float x = 0, float y = 0)
		{
			UILabel label = Widget<UILabel>(name, parent, x, y);
			label.text = text;
			return label;
		}

		public static AudioClip Clip(string name, float length = 0.3f)
		{
			return AudioClip.Create(name, (int)(length * 44100), 1, 44100, false);
		}

		public static Material Mat(string name)
		{
			return new Material(Shader.Find("Standard")) { name = name };
		}

		/// <summary>Missing art: a blank placeholder.</summary>
		public static Texture2D Blank(int width = 4, int height = 4, string name = "blank")
		{
			Texture2D texture = new Texture2D(width, height);
			texture.name = name;
			return texture;
		}

		public static Sprite BlankSprite(string name = "blank")
		{
			Sprite sprite = Sprite.Create(Blank(4, 4, name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}

		/// <summary>
		/// AchieveManager with levels for every achievement; PaintInAllCategories' progress counts the
		/// levels reached, so its targets are 1, 2, 3.
		/// </summary>
		public static AchieveManager Achievements(params int[] levels)
		{
			AchieveManager manager = Obj("AchieveManager").AddComponent<AchieveManager>();
			foreach (AchieveManager.TypeAchive type in Enum.GetValues(typeof(AchieveManager.TypeAchive))) {
				manager.achieves.Add(new AchieveManager.Achieve { type = type, levels = type == AchieveManager.TypeAchive.PaintInAllCategories ? new[] { 1, 2, 3 } : levels });
			}
			return manager;
		}

		/// <summary>The SequinsController on the board (a RectTransform at the origin) that turns the pattern's sequins.</summary>
		public static SequinsController Board(GameObject board, GameObject pattern, Camera cam, float z, float z1, AudioClip loopSound)
		{
			SequinsController sequins = board.AddComponent<SequinsController>();
			sequins.main = (RectTransform)board.transform;
			sequins.cam = cam;
			sequins.maxFingers = 2;
			sequins.distance = 0.3f;
			sequins.z = z;
			sequins.z1 = z1;
			sequins.loopSound = loopSound;
			foreach (Transform sequin in pattern.transform) {
				sequins.objs.Add(sequin.gameObject);
			}
			return sequins;
		}

		public const float SequinStep = 0.5f;

		/// <summary>
		/// The sequin pattern: cols x rows sequins, odd rows shifted by half a step. Each sequin has its
		/// two side meshes as children 0 and 1 and its shadows as 2 and 3; even rows use the side
		/// materials mats[0], mats[1] (named "Sequin"), odd rows mats[2], mats[3] ("Sequin 1"). Its
		/// uv[3] is placed so that ColorsByNumbers' sampling lands on the sequin's place in the picture.
		/// </summary>
		public static GameObject Pattern(GameObject parent, int cols, int rows, Material[] mats, Material shadow)
		{
			GameObject pattern = Obj("Pattern", parent);
			for (int r = 0; r < rows; r++) {
				for (int c = 0; c < cols; c++) {
					bool odd = r % 2 == 1;
					GameObject go = Obj("Sequin " + r + "_" + c, pattern);
					go.tag = "Sequin";
					go.transform.localPosition = new Vector3((c - (cols - 1) / 2f + (odd ? 0.5f : 0)) * SequinStep, (r - (rows - 1) / 2f) * SequinStep, 0);
					go.AddComponent<BoxCollider>().size = new Vector3(SequinStep, SequinStep, 0.1f);
					SphereCollider sphere = go.AddComponent<SphereCollider>();
					sphere.radius = SequinStep / 2;
					sphere.enabled = false;
					Sequin sequin = go.AddComponent<Sequin>();
					sequin.materials = odd ? new[] { mats[2], mats[3] } : new[] { mats[0], mats[1] };
					GameObject[] parts = new GameObject[4];
					for (int i = 0; i < 4; i++) {
						parts[i] = Obj(i < 2 ? "Side" + i : "Shadow" + (i - 2), go, i % 2 == 1);
						parts[i].AddComponent<MeshRenderer>().sharedMaterial = i < 2 ? sequin.materials[i] : shadow;
					}
					sequin.sides = new[] { parts[0], parts[1] };
					sequin.shadows = new[] { parts[2], parts[3] };
					float px = (c + 0.5f + (odd ? 0.5f : 0)) / (cols + 0.5f), py = (r + 0.5f) / rows;
					Vector2 uv = odd ? new Vector2((px + 0.325f) / 1.62f, (py + 0.16f) / 1.131f) : new Vector2((px + 0.363f) / 1.62f, (py + 0.181f) / 1.131f);
					sequin.uv = new[] { uv, uv, uv, uv };
				}
			}
			return pattern;
		}
	}
}
