// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent: the components keep their values,
// nothing is drawn. A button's onClick holds calls by target and method name, so that Instantiate
// points them at the copy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
	public class UnityEvent {
		List<Tuple<Object, string, object>> calls = new List<Tuple<Object, string, object>>();

		/// <summary>Adds a call of METHOD on TARGET (a component), with ARG where it takes one.</summary>
		public void AddListener (Object target, string method, object arg = null) {
			calls.Add(Tuple.Create(target, method, arg));
		}

		public void Invoke () {
			foreach (var c in calls.ToArray()) {
				if (c.Item1) Engine.Call(c.Item1, c.Item2, c.Item3, c.Item3 != null);
			}
		}

		internal UnityEvent Copy (Dictionary<object, object> map) {
			var e = new UnityEvent();
			foreach (var c in calls) {
				object target;
				e.calls.Add(Tuple.Create(map.TryGetValue(c.Item1, out target) ? (Object)target : c.Item1, c.Item2, c.Item3));
			}
			return e;
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Slider : Behaviour {
		public float minValue;
		public float maxValue = 1f;
		float current;

		public float value {
			get { return current; }
			set { current = Math.Max(minValue, Math.Min(maxValue, value)); }
		}
	}

	public class InputField : Behaviour {
		public string text = "";
	}

	public class Dropdown : Behaviour {
		public int value;
	}

	public class Toggle : Behaviour {
		public ToggleGroup group;
		bool on;

		public bool isOn {
			get { return on; }
			set {
				on = value;
				if (!value || group == null) return;
				foreach (Toggle t in Object.FindObjectsOfType(typeof(Toggle))) {
					if (t != this && t.group == group) t.on = false;
				}
			}
		}
	}

	public class ToggleGroup : Behaviour {
		public IEnumerable<Toggle> ActiveToggles () {
			return Object.FindObjectsOfType(typeof(Toggle)).Cast<Toggle>().Where(t => t.group == this && t.isOn);
		}
	}
}
