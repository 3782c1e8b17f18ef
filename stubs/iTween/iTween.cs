// Replaces the iTween library: each call adds a tween to its object that waits its delay, then moves,
// scales, shakes, punches or fades over scaled time along its ease, and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutExpo, easeOutBack, easeInOutBack, easeInBounce, easeOutBounce, easeInOutBounce }

	static readonly System.Random random = new System.Random();
	static GUITexture fade;
	string type;
	Hashtable args;
	Vector3 from, to;
	bool local, begun;
	float delay, time, elapsed;
	EaseType ease;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Move(target, args); }

	// Jumps to the given values and tweens back to where the object was.
	public static void MoveFrom(GameObject target, Hashtable args) {
		iTween t = Move(target, args);
		t.begun = true;
		t.to = t.position;
		t.from = t.position = Axes(args, t.to);
	}

	static iTween Move(GameObject target, Hashtable args) {
		// Only the time, delay, easetype, space and x, y, z keys are read. Real iTween keys such
		// as position, islocal and oncomplete have no effect here.
		iTween t = Add(target, "move", Get(args, "time", 1), args["easetype"] is EaseType ? (EaseType)args["easetype"] : EaseType.easeOutExpo);
		t.args = args;
		t.delay = Get(args, "delay", 0);
		t.local = args["space"] is Space && (Space)args["space"] == Space.Self;
		return t;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Add(target, "scale", time, EaseType.easeOutExpo).to = scale; }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Add(target, "shake", time, EaseType.easeOutExpo).to = amount; }
	public static void PunchPosition(GameObject target, Vector3 amount, float time) { Add(target, "punch", time, EaseType.easeOutExpo).to = amount; }

	// One full-screen fade texture for the level.
	public static void CameraFadeAdd() {
		if (fade) return;
		fade = new GameObject("iTween Camera Fade").AddComponent<GUITexture>();
		fade.color = new Color(0, 0, 0, 0);
		fade.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}

	public static void CameraFadeTo(float amount, float time) {
		if (fade) Add(fade.gameObject, "fade", time, EaseType.easeOutExpo).to.x = amount;
	}

	public static void CameraFadeFrom(float amount, float time) {
		if (!fade) return;
		fade.color = new Color(0, 0, 0, amount);
		Add(fade.gameObject, "fade", time, EaseType.easeOutExpo).to.x = 0;
	}

	// A new tween of the same kind replaces the one running on that object.
	static iTween Add(GameObject target, string type, float time, EaseType ease) {
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.type == type) {
				old.enabled = false;
				Destroy(old);
			}
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.time = time;
		t.ease = ease;
		return t;
	}

	static float Get(Hashtable args, string key, float value) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value; }

	static Vector3 Axes(Hashtable args, Vector3 v) {
		return new Vector3(Get(args, "x", v.x), Get(args, "y", v.y), Get(args, "z", v.z));
	}

	Vector3 position {
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			if (type == "move") to = Axes(args, from = position);
			else if (type == "scale") from = transform.localScale;
			else if (type == "fade") from.x = fade.color.a;
			else from = position;
		}
		// Shake and punch ignore the ease. Punch swings through two full sine cycles that die off
		// linearly, a simpler curve than iTween's own punch.
		float t = time > 0 ? Mathf.Clamp((elapsed - delay) / time, 0, 1) : 1, e = Ease(t);
		if (type == "move") position = from * (1 - e) + to * e;
		else if (type == "scale") transform.localScale = from * (1 - e) + to * e;
		else if (type == "shake") position = from + new Vector3(Shake(to.x), Shake(to.y), Shake(to.z)) * (1 - t);
		else if (type == "punch") position = from + to * ((float)Math.Sin(t * Math.PI * 4) * (1 - t));
		else {
			Color c = fade.color;
			c.a = from.x * (1 - e) + to.x * e;
			fade.color = c;
		}
		if (t < 1) return;
		enabled = false;
		Destroy(this);
	}

	static float Shake(float amount) { return (float)(random.NextDouble() * 2 - 1) * amount; }

	float Ease(float t) {
		const float s = 1.70158f, s2 = s * 1.525f;
		if (t >= 1) return 1;
		switch (ease) {
			case EaseType.easeOutBack:
				t -= 1;
				return t * t * ((s + 1) * t + s) + 1;
			case EaseType.easeInOutBack:
				t *= 2;
				if (t < 1) return 0.5f * t * t * ((s2 + 1) * t - s2);
				t -= 2;
				return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
			case EaseType.easeInBounce: return 1 - Bounce(1 - t);
			case EaseType.easeOutBounce: return Bounce(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : Bounce(2 * t - 1) / 2 + 0.5f;
			default: return 1 - (float)Math.Pow(2, -10 * t);
		}
	}

	static float Bounce(float t) {
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}

	public override string ToString() { return "iTween " + type; }
}
