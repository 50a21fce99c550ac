// Stands in for the iTween tweening library: each MoveTo/RotateTo/ValueTo adds an iTween component
// to the object that moves it (or runs the value) over "time" seconds after "delay" with the eased
// curve, sends onUpdate with each value and onComplete at the end, and loops when "loopType" is
// pingPong until stopped.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInExpo, easeOutExpo, easeInOutCubic }

	string kind;
	Hashtable args;
	float time, delay, elapsed, lastRealtime = -1;
	bool isLocal, ignoreTimeScale, pingPong, started, stopped;
	EaseType ease;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i].ToString().ToLower()] = args[i + 1];
		return table;
	}

	// Readies an object for tweening: a zero-length move to where it already is.
	public static void Init(GameObject target) { Launch(target, "move", Hash("time", 0)); }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Kill();
	}

	static void Launch(GameObject target, string kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.pingPong = args.Contains("looptype") && args["looptype"].ToString() == "pingPong";
		tween.ease = EaseType.easeOutExpo;
		if (args.Contains("easetype"))
			tween.ease = System.Enum.TryParse(args["easetype"].ToString(), out EaseType e) ? e : EaseType.linear;
	}

	static float ToFloat(object o) { return System.Convert.ToSingle(o); }

	void Kill() {
		stopped = true;
		Destroy(this);
	}

	void Update() {
		if (stopped) return;
		float dt = Time.deltaTime;
		if (ignoreTimeScale) {
			dt = lastRealtime < 0 ? 0 : Time.realtimeSinceStartup - lastRealtime;
			lastRealtime = Time.realtimeSinceStartup;
		}
		if (delay > 0) {
			delay -= dt;
			if (delay > 0) return;
			dt = -delay;
		}
		if (!started) Begin();
		elapsed += dt;
		float t = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
		Apply(Ease(t));
		if (t < 1) return;
		if (pingPong) {
			Vector3 swap = from; from = to; to = swap;
			elapsed = 0;
			return;
		}
		stopped = true;
		Destroy(this);
		if (args.Contains("oncomplete")) {
			GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			receiver.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
	}

	// The start is read when the tween begins to run; a move or turn of the same kind still
	// running on the object gives way to this one.
	void Begin() {
		started = true;
		if (kind == "value") {
			from = new Vector3(ToFloat(args["from"]), 0, 0);
			to = new Vector3(ToFloat(args["to"]), 0, 0);
			return;
		}
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.kind == kind && other.started && !other.stopped) other.Kill();
		if (kind == "move") from = isLocal ? transform.localPosition : transform.position;
		else from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
		to = from;
		if (args.Contains("x")) to.x = ToFloat(args["x"]);
		if (args.Contains("y")) to.y = ToFloat(args["y"]);
		if (args.Contains("z")) to.z = ToFloat(args["z"]);
		if (kind == "rotate") // turn the short way round
			to = from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
	}

	static float Turn(float a, float b) {
		float d = (b - a) % 360;
		return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
	}

	void Apply(float k) {
		Vector3 v = from + (to - from) * k;
		if (kind == "value") {
			if (args.Contains("onupdate"))
				gameObject.SendMessage((string)args["onupdate"], v.x, SendMessageOptions.DontRequireReceiver);
		} else if (kind == "move") {
			if (isLocal) transform.localPosition = v; else transform.position = v;
		} else {
			if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
		}
	}

	float Ease(float t) {
		switch (ease) {
		case EaseType.easeInExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
		case EaseType.easeOutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
		default: return t;
		}
	}
}
