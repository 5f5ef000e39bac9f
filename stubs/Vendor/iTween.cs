// Replacement for the iTween asset: the tweens the game calls (MoveTo, ScaleTo, RotateTo, RotateBy, ShakePosition), as a component on the target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// This stub has only eight of iTween's ease types, so a name outside them cannot be used here.
	/// </summary>
	public enum EaseType { linear, easeInSine, easeOutSine, easeOutQuad, easeOutExpo, easeInBack, easeOutBack, easeOutElastic }

	enum Kind { MoveTo, ScaleTo, RotateTo, RotateBy, ShakePosition }

	static readonly List<iTween> running = new List<iTween> ();

	Kind kind;
	Vector3 from, to, shakeAmount, rotatedSoFar;
	float duration = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	string onComplete;
	GameObject onCompleteTarget;
	bool started, paused, finished;

	/// <summary>Builds the argument table; keys are stored lower-case so they are read case-insensitively.</summary>
	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table [args [i].ToString ().ToLowerInvariant ()] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, Kind.MoveTo, args); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, Kind.ScaleTo, args); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch (target, Kind.RotateTo, args); }
	public static void RotateBy (GameObject target, Hashtable args) { Launch (target, Kind.RotateBy, args); }
	public static void ShakePosition (GameObject target, Hashtable args) { Launch (target, Kind.ShakePosition, args); }

	/// <summary>Removes every tween of the object.</summary>
	public static void Stop (GameObject target)
	{
		foreach (iTween t in Live ())
			if (t.gameObject == target)
				t.End ();
	}

	public static void Pause ()
	{
		foreach (iTween t in Live ())
			t.paused = true;
	}

	public static void Resume ()
	{
		foreach (iTween t in Live ())
			t.paused = false;
	}

	/// <summary>The running tweens on that object.</summary>
	public static int Count (GameObject target)
	{
		return Live ().FindAll (t => t.gameObject == target).Count;
	}

	static List<iTween> Live ()
	{
		running.RemoveAll (t => t == null || t.finished);
		return new List<iTween> (running);
	}

	static void Launch (GameObject target, Kind kind, Hashtable args)
	{
		foreach (iTween old in Live ())
			if (old.gameObject == target && old.kind == kind)
				old.End ();
		iTween t = target.AddComponent<iTween> ();
		t.kind = kind;
		t.onCompleteTarget = target;
		// Keys that are not in this switch, such as oncompleteparams, islocal, looptype or speed,
		// are silently ignored in this stub, whereas iTween honours them.
		foreach (DictionaryEntry e in args) {
			object v = e.Value;
			switch (((string)e.Key).ToLowerInvariant ()) {
			case "position": case "scale": case "rotation": t.to = (Vector3)v; break;
			case "amount": t.shakeAmount = (Vector3)v; break;
			// The target starts at zero, so giving only "x" sends y and z toward 0 in this stub;
			// iTween keeps the object's current values for axes that are not named.
			case "x": t.to.x = Convert.ToSingle (v); break;
			case "y": t.to.y = Convert.ToSingle (v); break;
			case "z": t.to.z = Convert.ToSingle (v); break;
			case "time": t.duration = Convert.ToSingle (v); break;
			case "delay": t.delay = Convert.ToSingle (v); break;
			case "easetype": t.ease = v is EaseType ? (EaseType)v : (EaseType)Enum.Parse (typeof(EaseType), v.ToString (), true); break;
			case "oncomplete": t.onComplete = (string)v; break;
			case "oncompletetarget": t.onCompleteTarget = (GameObject)v; break;
			}
		}
		running.Add (t);
	}

	void Update ()
	{
		if (finished || paused)
			return;
		float dt = Time.deltaTime;
		if (!started) {
			delay -= dt;
			if (delay > 1e-4f)
				return;
			started = true;
			from = kind == Kind.ScaleTo ? transform.localScale : kind == Kind.RotateTo ? transform.eulerAngles : transform.position;
			dt = Mathf.Max (0f, -delay);
		}
		elapsed += dt;
		bool done = elapsed >= duration - 1e-4f; // 60 steps of 1/60 s add up to a hair under 1 s
		float p = done ? 1f : elapsed / duration;
		float f = done ? 1f : Ease (ease, p);
		switch (kind) {
		case Kind.MoveTo:
			transform.position = from + (to - from) * f;
			break;
		case Kind.ScaleTo:
			transform.localScale = from + (to - from) * f;
			break;
		case Kind.RotateTo:
			transform.eulerAngles = new Vector3 (Clerp (from.x, to.x, f), Clerp (from.y, to.y, f), Clerp (from.z, to.z, f));
			break;
		case Kind.RotateBy:
			Vector3 now = to * (360f * f);
			transform.Rotate (now - rotatedSoFar);
			rotatedSoFar = now;
			break;
		case Kind.ShakePosition:
			float left = 1f - p;
			transform.position = done ? from : from + new Vector3 (UnityEngine.Random.Range (-shakeAmount.x, shakeAmount.x) * left,
				UnityEngine.Random.Range (-shakeAmount.y, shakeAmount.y) * left, UnityEngine.Random.Range (-shakeAmount.z, shakeAmount.z) * left);
			break;
		}
		if (done) {
			End ();
			if (onComplete != null && onCompleteTarget != null)
				onCompleteTarget.SendMessage (onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	void End ()
	{
		finished = true;
		running.Remove (this);
		Destroy (this);
	}

	/// <summary>Angle from start to end the short way round, at fraction f.</summary>
	static float Clerp (float start, float end, float f)
	{
		float diff = ((end - start) % 360f + 540f) % 360f - 180f;
		return start + diff * f;
	}

	/// <summary>Eased fraction (0 at t = 0, 1 at t = 1; back and elastic overshoot in between).</summary>
	static float Ease (EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type) {
		case EaseType.easeInSine: return 1f - Mathf.Cos (t * Mathf.PI / 2f);
		case EaseType.easeOutSine: return Mathf.Sin (t * Mathf.PI / 2f);
		case EaseType.easeOutQuad: return -t * (t - 2f);
		case EaseType.easeOutExpo: return 1f - Mathf.Pow (2f, -10f * t);
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeOutElastic:
			if (t <= 0f || t >= 1f) return t;
			const float period = 0.3f;
			return Mathf.Pow (2f, -10f * t) * Mathf.Sin ((t - period / 4f) * (2f * Mathf.PI) / period) + 1f;
		default: return t;
		}
	}
}
