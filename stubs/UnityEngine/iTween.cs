// Stand-in for the iTween library, written from its callers in src/: each tween is an iTween component on the object it tweens, advanced by its own Update.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeInOutQuad, easeInCubic, easeOutCubic, easeInBack }

	string kind;	// move, scale, rotate, fade, punch, shake, value
	string mode;	// to, from, add (move, scale, rotate, fade)
	Hashtable args;
	/// <summary>
	/// Without an easetype this stub eases linearly; iTween's own default is easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.linear;
	float time = 1f, delay, clock;
	bool begun, paused, stopped, local;
	bool hx, hy, hz;	// the axes named in args
	Vector3 amount;	// x, y, z from args, 0 when absent
	Vector3 start, end;
	float fromValue, toValue, value;
	bool hasAlpha;
	float alpha;
	object[] parts;	// SpriteRenderer, UI Graphic (Text, Image) and TextMesh of a fade
	float[] fadeStart, fadeEnd;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable();
		// An odd last argument is dropped silently; iTween logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Launch(target, args, "move", "to");
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch(target, args, "scale", "to");
	}

	public static void ScaleFrom (GameObject target, Hashtable args) {
		iTween tween = Launch(target, args, "scale", "from");
		tween.end = target.transform.localScale;
		tween.Apply(tween.amount);
	}

	public static void ScaleAdd (GameObject target, Hashtable args) {
		Launch(target, args, "scale", "add");
	}

	public static void RotateTo (GameObject target, Hashtable args) {
		Launch(target, args, "rotate", "to");
	}

	public static void RotateAdd (GameObject target, Hashtable args) {
		Launch(target, args, "rotate", "add");
	}

	public static void FadeTo (GameObject target, Hashtable args) {
		Launch(target, args, "fade", "to");
	}

	public static void FadeFrom (GameObject target, Hashtable args) {
		iTween tween = Launch(target, args, "fade", "from");
		if (!tween.hasAlpha) {
			return;
		}
		tween.parts = FadeParts(target);
		tween.fadeEnd = new float[tween.parts.Length];
		for (int i = 0; i < tween.parts.Length; i++) {
			tween.fadeEnd[i] = GetAlpha(tween.parts[i]);
			SetAlpha(tween.parts[i], tween.alpha);
		}
	}

	public static void PunchScale (GameObject target, Hashtable args) {
		Launch(target, args, "punch", "to");
	}

	public static void ShakePosition (GameObject target, Hashtable args) {
		Launch(target, args, "shake", "to");
	}

	public static void ValueTo (GameObject target, Hashtable args) {
		Launch(target, args, "value", "to");
	}

	public static void Pause (GameObject target) {
		foreach (iTween tween in Tweens(target)) {
			tween.paused = true;
		}
	}

	public static void Resume (GameObject target) {
		foreach (iTween tween in Tweens(target)) {
			tween.paused = false;
		}
	}

	public static void Stop (GameObject target) {
		foreach (iTween tween in Tweens(target)) {
			tween.Halt();
		}
	}

	static iTween[] Tweens (GameObject target) {
		if (target == null) {
			return new iTween[0];
		}
		return target.GetComponents<iTween>();
	}

	// Stops the running tweens of the same kind (ValueTo never conflicts), then adds the new one.
	static iTween Launch (GameObject target, Hashtable args, string kind, string mode) {
		if (kind != "value") {
			foreach (iTween old in target.GetComponents<iTween>()) {
				if (old.kind == kind) {
					old.Halt();
				}
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.mode = mode;
		tween.args = args;
		if (args.Contains("time")) {
			tween.time = Num(args["time"]);
		}
		if (args.Contains("delay")) {
			tween.delay = Num(args["delay"]);
		}
		// An easetype given as a string name is ignored here, while iTween parses the name.
		if (args["easetype"] is EaseType) {
			tween.ease = (EaseType)args["easetype"];
		}
		tween.local = args["islocal"] is bool && (bool)args["islocal"];
		tween.hx = args.Contains("x");
		tween.hy = args.Contains("y");
		tween.hz = args.Contains("z");
		tween.amount = new Vector3(tween.hx ? Num(args["x"]) : 0f, tween.hy ? Num(args["y"]) : 0f, tween.hz ? Num(args["z"]) : 0f);
		if (args.Contains("a") || args.Contains("alpha")) {
			tween.hasAlpha = true;
			tween.alpha = Num(args.Contains("a") ? args["a"] : args["alpha"]);
		}
		return tween;
	}

	static float Num (object number) {
		return Convert.ToSingle(number);
	}

	void Update () {
		if (stopped || paused) {
			return;
		}
		clock += Time.deltaTime;
		if (clock < delay) {
			return;
		}
		if (!begun) {
			Begin();
		}
		float elapsed = clock - delay;
		if (elapsed >= time) {
			Finish();
		} else {
			Step(elapsed / time);
		}
	}

	// Captures the start values when the tween begins (after its delay).
	void Begin () {
		begun = true;
		if (kind == "value") {
			fromValue = Num(args["from"]);
			toValue = Num(args["to"]);
			return;
		}
		if (kind == "fade") {
			if (!hasAlpha) {
				return;
			}
			if (parts == null) {
				parts = FadeParts(gameObject);
				fadeEnd = new float[parts.Length];
				for (int i = 0; i < parts.Length; i++) {
					fadeEnd[i] = alpha;
				}
			}
			fadeStart = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++) {
				fadeStart[i] = GetAlpha(parts[i]);
			}
			return;
		}
		start = Get();
		if (kind == "punch" || kind == "shake") {
			end = start;
		} else if (mode == "to") {
			end = new Vector3(hx ? amount.x : start.x, hy ? amount.y : start.y, hz ? amount.z : start.z);
		} else if (mode == "add") {
			end = start + amount;
		}
		// mode "from": end was set by ScaleFrom.
	}

	void Step (float t) {
		float e = Ease(ease, t);
		if (kind == "value") {
			value = fromValue + (toValue - fromValue) * e;
		} else if (kind == "fade") {
			if (parts != null) {
				for (int i = 0; i < parts.Length; i++) {
					SetAlpha(parts[i], fadeStart[i] + (fadeEnd[i] - fadeStart[i]) * e);
				}
			}
		} else if (kind == "punch") {
			Apply(start + amount * (Mathf.Sin(t * Mathf.PI * 4f) * (1f - t)));
		} else if (kind == "shake") {
			float k = 1f - t;
			Apply(start + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * k, UnityEngine.Random.Range(-amount.y, amount.y) * k, UnityEngine.Random.Range(-amount.z, amount.z) * k));
		} else {
			Apply(start + (end - start) * e);
		}
		Updated();
	}

	// Sets the exact end value, removes the tween, then sends oncomplete.
	void Finish () {
		if (kind == "value") {
			value = toValue;
		} else if (kind == "fade") {
			if (parts != null) {
				for (int i = 0; i < parts.Length; i++) {
					SetAlpha(parts[i], fadeEnd[i]);
				}
			}
		} else {
			Apply(end);
		}
		Updated();
		if (stopped) {
			return;
		}
		GameObject completeTarget = args.Contains("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
		Halt();
		string oncomplete = args["oncomplete"] as string;
		if (oncomplete == null || completeTarget == null) {
			return;
		}
		Engine.Send(completeTarget, oncomplete, args["oncompleteparams"], args.Contains("oncompleteparams"), false);
	}

	void Updated () {
		string onupdate = args["onupdate"] as string;
		if (onupdate == null) {
			return;
		}
		GameObject updateTarget = args.Contains("onupdatetarget") ? args["onupdatetarget"] as GameObject : gameObject;
		if (updateTarget == null) {
			return;
		}
		Engine.Send(updateTarget, onupdate, value, kind == "value", false);
	}

	void Halt () {
		if (stopped) {
			return;
		}
		stopped = true;
		Destroy(this);
	}

	Vector3 Get () {
		if (kind == "scale" || kind == "punch") {
			return transform.localScale;
		}
		if (kind == "rotate") {
			return transform.localEulerAngles;
		}
		return local ? transform.localPosition : transform.position;
	}

	// Writes only the axes named in args.
	void Apply (Vector3 v) {
		Vector3 now = Get();
		Vector3 next = new Vector3(hx ? v.x : now.x, hy ? v.y : now.y, hz ? v.z : now.z);
		if (kind == "scale" || kind == "punch") {
			transform.localScale = next;
		} else if (kind == "rotate") {
			transform.localEulerAngles = next;
		} else if (local) {
			transform.localPosition = next;
		} else {
			transform.position = next;
		}
	}

	static float Ease (EaseType type, float t) {
		switch (type) {
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutCubic:
			return 1f - (1f - t) * (1f - t) * (1f - t);
		case EaseType.easeInBack:
			return t * t * (2.70158f * t - 1.70158f);
		default:
			return t;
		}
	}

	/// <summary>
	/// Fades set the colour of SpriteRenderer, UI Graphic and TextMesh parts, inactive children
	/// included, while iTween fades the renderer's material colour.
	/// </summary>
	static object[] FadeParts (GameObject target) {
		ArrayList list = new ArrayList();
		list.AddRange(target.GetComponentsInChildren<SpriteRenderer>(true));
		list.AddRange(target.GetComponentsInChildren<Graphic>(true));
		list.AddRange(target.GetComponentsInChildren<TextMesh>(true));
		return list.ToArray();
	}

	static float GetAlpha (object part) {
		if (part is SpriteRenderer) {
			return ((SpriteRenderer)part).color.a;
		}
		if (part is Graphic) {
			return ((Graphic)part).color.a;
		}
		return ((TextMesh)part).color.a;
	}

	// Skips a part destroyed while the fade runs.
	static void SetAlpha (object part, float a) {
		if ((part as UnityEngine.Object) == null) {
			return;
		}
		if (part is SpriteRenderer) {
			SpriteRenderer sprite = (SpriteRenderer)part;
			sprite.color = WithAlpha(sprite.color, a);
		} else if (part is Graphic) {
			Graphic graphic = (Graphic)part;
			graphic.color = WithAlpha(graphic.color, a);
		} else {
			TextMesh mesh = (TextMesh)part;
			mesh.color = WithAlpha(mesh.color, a);
		}
	}

	static Color WithAlpha (Color c, float a) {
		return new Color(c.r, c.g, c.b, a);
	}
}
