// The host's scene-building helpers: named objects, blank placeholder art and sounds, buttons
// wired to their handlers, prefabs registered for Resources.Load, and what every scene holds.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
	public static class Make {
		public static readonly string[] BGM = { "BGM01", "BGM02", "BGM03", "BGM05", "BGM05b", "BGM06", "BGM07" };
		public static readonly string[] SE = { "SE01", "SE04", "SE05", "SE06", "SE06b", "SE07", "SE07b", "SE08", "SE09", "SE10",
			"SE12", "SE13b", "SE14", "SE15", "SE16", "SE18", "SE19", "SE21", "SE22", "SE23", "SE25", "SE26", "SE27", "SE28", "hime02" };

		public static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0) {
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		/// <summary>A blank placeholder image with a name.</summary>
		public static Sprite Art (string name) {
			return new Sprite { name = name };
		}

		/// <summary>A silent placeholder sound with a name.</summary>
		public static AudioClip Sound (string name) {
			return new AudioClip { name = name };
		}

		public static SpriteRenderer Sprite (string name, GameObject parent = null, float x = 0, float y = 0) {
			SpriteRenderer sr = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
			sr.sprite = Art(name);
			return sr;
		}

		public static Text Text (string name, GameObject parent = null, string text = "", float x = 0, float y = 0) {
			Text t = Obj(name, parent, x, y).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static TextMesh Mesh (string name, GameObject parent = null, string text = "", float x = 0, float y = 0) {
			TextMesh t = Obj(name, parent, x, y).AddComponent<TextMesh>();
			t.text = text;
			return t;
		}

		public static Image Image (string name, GameObject parent = null, float x = 0, float y = 0) {
			Image i = Obj(name, parent, x, y).AddComponent<Image>();
			i.sprite = Art(name);
			return i;
		}

		/// <summary>A button whose onClick calls METHOD of TARGET, on a new object or on GO.</summary>
		public static Button Button (string name, GameObject parent, Component target, string method, object arg = null, float x = 0, float y = 0) {
			return Button(Obj(name, parent, x, y), target, method, arg);
		}

		public static Button Button (GameObject go, Component target, string method, object arg = null) {
			Button b = go.AddComponent<Button>();
			if (go.GetComponent<Image>() == null) go.AddComponent<Image>().sprite = Art(go.name);
			b.onClick.AddListener(target, method, arg);
			return b;
		}

		public static Slider Slider (string name, GameObject parent, float max, float value, float x = 0, float y = 0) {
			Slider s = Obj(name, parent, x, y).AddComponent<Slider>();
			s.maxValue = max;
			s.value = value;
			return s;
		}

		/// <summary>Takes ROOT out of the scene and registers it for Resources.Load under PATH.</summary>
		public static GameObject Prefab (string path, GameObject root) {
			Engine.Prefab(root);
			Engine.Register(path, root);
			return root;
		}

		/// <summary>What every scene holds: SoundManager, DataManager, the mask and the dialog prefabs.</summary>
		public static SpriteRenderer Common (float maskAlpha = 1f) {
			SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
			sound.BGMList = BGM.Select(Sound).ToList();
			foreach (AudioClip clip in sound.BGMList) clip.length = 60f;
			sound.SEList = SE.Select(Sound).ToList();
			Obj("DataManager").AddComponent<DataManager>();
			SpriteRenderer mask = Sprite("mask");
			mask.color = new Color(0, 0, 0, maskAlpha);
			mask.sortingOrder = 100;
			Dialog("Prefabs/Dialog01");
			Dialog("Prefabs/DialogAutoScroll");
			return mask;
		}

		static void Dialog (string path) {
			GameObject root = Obj("Dialog01");
			root.AddComponent<Canvas>();
			Dialog dialog = root.AddComponent<Dialog>();
			dialog.DialogText = Text("DialogText", root);
			Button("DialogClose", root, dialog, "CloseDialog", null, 0, -2);
			Prefab(path, root);
		}
	}
}
