// The host: plays Unity's part. It builds the first scene, then reads commands, one a line, from
// standard input until quit or end of input (the commands are listed in the README).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
	/// <summary>
	/// Builds the first scene, then turns each text command into input or calls on the built
	/// objects, advancing the engine a frame after each action.
	/// </summary>
	public static class Host {
		public const string FirstScene = "StartMenu";
		/// <summary>
		/// Pointer position from the last down or move. Up and every Frame reuse it, so the pointer
		/// stays where it was put.
		/// </summary>
		static Vector3 mouse;

		public static void Main (string[] args) {
			Start();
			string line;
			// Ends on end of input (ReadLine gives null) or a line that trims to "quit". Only show
			// returns text; Write is enough because Show's text already ends each line.
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
				string shown = Command(line);
				if (shown != null) Console.Write(shown);
			}
		}

		/// <summary>Registers every scene and builds the first one.</summary>
		public static void Start () {
			// Scenes go into the table before Load so the first scene's name can be found.
			Scenes.Register();
			Engine.Load(FirstScene);
		}

		/// <summary>Runs one command; gives what show prints, or null.</summary>
		public static string Command (string line) {
			// With a limit of 4, "call Enemy Hit 3" gives four words, and the fourth keeps any
			// remaining text, spaces included.
			string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return null;
			switch (w[0]) {
			case "wait":
				// Seconds become frames: with a step of 0.02, "wait 1" runs 50 frames. A time that
				// rounds to 0 runs none.
				for (int i = (int)Math.Round(Num(w[1]) / Engine.step); i > 0; i--) Frame();
				break;
			case "click":
				// The object name is rejoined from the remaining words, so names containing spaces
				// can be clicked.
				Click(string.Join(" ", w.Skip(1)));
				Frame();
				break;
			case "call":
				GameObject target = Find(w[1]);
				if (target == null) break;
				// The optional argument is typed by Value before SendMessage.
				if (w.Length > 3) target.SendMessage(w[2], Value(w[3]));
				else target.SendMessage(w[2]);
				Frame();
				break;
			case "type":
				// Re-split with a limit of 3 and empty entries kept, so the typed value keeps its
				// inner spaces. A missing value becomes "".
				string[] typed = line.Trim().Split(new[] { ' ' }, 3);
				Type(w[1], typed.Length > 2 ? typed[2] : "");
				break;
			case "down":
			case "move":
				mouse = new Vector3(Num(w[1]), Num(w[2]), 0);
				// down presses at the point; move only moves. Neither releases.
				Input.Set(mouse, w[0] == "down", false);
				Frame();
				break;
			case "up":
				// Releases at the position last given by down or move.
				Input.Set(mouse, false, true);
				Frame();
				break;
			case "load":
				Application.LoadLevel(w[1]);
				Frame();
				break;
			case "show":
				return Show();
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
			}
			return null;
		}

		/// <summary>
		/// Both flags are cleared after every step, so a down or up applies only to the frame that
		/// follows it.
		/// </summary>
		static void Frame () {
			Engine.Frame();
			Input.Set(mouse, false, false);
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same under any system locale.
		/// </summary>
		static float Num (string s) {
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "3" gives int 3, "2.5" gives float 2.5, and anything else stays a string.
		/// </summary>
		static object Value (string s) {
			int i;
			float f;
			if (int.TryParse(s, out i)) return i;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			return s;
		}

		/// <summary>
		/// Missing objects are reported here, so callers only need to stop on null.
		/// </summary>
		static GameObject Find (string name) {
			GameObject go = GameObject.Find(name);
			if (go == null) Console.WriteLine("no " + name + " on the screen");
			return go;
		}

		/// <summary>
		/// An enabled Button wins. Otherwise OnMouseDown is sent if any MonoBehaviour on the object
		/// declares it, public or not.
		/// </summary>
		static void Click (string name) {
			GameObject go = Find(name);
			if (go == null) return;
			Button button = go.GetComponent<Button>();
			if (button != null && button.enabled) {
				button.onClick.Invoke();
			} else if (go.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod("OnMouseDown",
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)) {
				go.SendMessage("OnMouseDown");
			} else {
				Console.WriteLine(name + " cannot be pressed");
			}
		}

		static void Type (string name, string value) {
			GameObject go = Find(name);
			if (go == null) return;
			// Only the first matching control is set. A Dropdown takes an option index, and a
			// Toggle is on only for "on" or "true".
			if (go.GetComponent<InputField>() != null) go.GetComponent<InputField>().text = value;
			else if (go.GetComponent<Dropdown>() != null) go.GetComponent<Dropdown>().value = int.Parse(value);
			else if (go.GetComponent<Toggle>() != null) go.GetComponent<Toggle>().isOn = value == "on" || value == "true";
			else Console.WriteLine(name + " takes no typing");
		}

		/// <summary>What the screen shows: each active object that shows something, and the music.</summary>
		public static string Show () {
			var sb = new StringBuilder();
			sb.AppendLine("scene " + Engine.sceneName);
			// Writes one line per active object that has at least one shown part, with its world
			// position.
			foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy)) {
				var parts = new System.Collections.Generic.List<string>();
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				if (sr != null && sr.enabled) parts.Add("sprite " + (sr.sprite == null ? "none" : sr.sprite.name) + Tint(sr.color));
				Image image = go.GetComponent<Image>();
				if (image != null) parts.Add("image " + (image.sprite == null ? "none" : image.sprite.name) + Tint(image.color));
				Text text = go.GetComponent<Text>();
				// Newlines are escaped so each object stays on one output line.
				if (text != null && text.text != "") parts.Add("text \"" + text.text.Replace("\n", "\\n") + "\"" + Tint(text.color));
				TextMesh mesh = go.GetComponent<TextMesh>();
				if (mesh != null && mesh.text != "") parts.Add("text \"" + mesh.text.Replace("\n", "\\n") + "\"" + Tint(mesh.color));
				GUIText gui = go.GetComponent<GUIText>();
				if (gui != null && gui.text != "") parts.Add("text \"" + gui.text.Replace("\n", "\\n") + "\"");
				InputField input = go.GetComponent<InputField>();
				if (input != null) parts.Add("input \"" + input.text + "\"");
				Slider slider = go.GetComponent<Slider>();
				if (slider != null) parts.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
				Button button = go.GetComponent<Button>();
				if (button != null) parts.Add(button.enabled ? "button" : "button off");
				if (parts.Count == 0) continue;
				sb.AppendLine(go.name + " " + go.transform.position + ": " + string.Join(", ", parts));
			}
			// The music is the first AudioSource that loops and is playing.
			AudioSource music = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().FirstOrDefault(a => a.loop && a.isPlaying);
			sb.AppendLine("music " + (music == null ? "none" : music.clip.name));
			return sb.ToString();
		}

		static string Tint (Color c) {
			// Opaque white prints nothing, so only changed colours appear.
			if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "";
			return " colour " + c;
		}
	}
}
