/*
 * Stands in for iTween, the tweening plug-in: the Hashtable forms of MoveTo, MoveFrom, MoveBy,
 * RotateTo, RotateBy, ScaleFrom, ScaleBy, FadeTo and ValueTo with the keys and easing curves the
 * game uses, and Stop. The tweened object gets one iTween component, whose Update steps its tweens
 * on Time.deltaTime and sends their onupdate / oncomplete messages, so the tweens die with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeInQuad,
		easeInOutQuad,
		easeInSine,
		easeOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInOutBack
	}

	private enum Kind { Move, Rotate, Scale, Fade, Value }
	private enum Method { To, From, By }

	private class Tween {
		public Kind kind;
		public Method method;
		public Hashtable args;
		public EaseType ease;
		public float delayLeft;
		public float time;
		public float elapsed;
		public bool running;
		public bool over;
		// To/From: the start and end values; By: a is the whole change, applied bit by bit.
		public Vector3 a, b;
		public bool useX, useY, useZ;
		public float lastEased;
	}

	// What iTween does when a hash leaves the time or the easing out.
	private const float DefaultTime = 1f;
	private const EaseType DefaultEase = EaseType.easeOutExpo;
	// Sums of 0.02 s steps miss round numbers by a little; this keeps a 2 s tween at 100 frames.
	private const float Epsilon = 0.0001f;

	private List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args){
		Hashtable table = new Hashtable();
		if(args.Length % 2 != 0){
			Debug.LogError("iTween.Hash needs key and value pairs; the last key has no value.");
		}
		for(int i = 0; i + 1 < args.Length; i += 2){
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args){
		Launch(target, args, Kind.Move, Method.To);
	}

	public static void MoveFrom(GameObject target, Hashtable args){
		Launch(target, args, Kind.Move, Method.From);
	}

	public static void MoveBy(GameObject target, Hashtable args){
		Launch(target, args, Kind.Move, Method.By);
	}

	public static void RotateTo(GameObject target, Hashtable args){
		Launch(target, args, Kind.Rotate, Method.To);
	}

	public static void RotateBy(GameObject target, Hashtable args){
		Launch(target, args, Kind.Rotate, Method.By);
	}

	public static void ScaleFrom(GameObject target, Hashtable args){
		Launch(target, args, Kind.Scale, Method.From);
	}

	public static void ScaleBy(GameObject target, Vector3 amount, float time){
		Launch(target, Hash("amount", amount, "time", time), Kind.Scale, Method.By);
	}

	// Nothing is drawn here, so there is no alpha to change: the tween only runs its time.
	public static void FadeTo(GameObject target, Hashtable args){
		Launch(target, args, Kind.Fade, Method.To);
	}

	public static void ValueTo(GameObject target, Hashtable args){
		Launch(target, args, Kind.Value, Method.To);
	}

	// Ends every tween of the object at once, without their callbacks.
	public static void Stop(GameObject target){
		if(target == null){
			return;
		}
		iTween runner = target.GetComponent<iTween>();
		if(runner == null){
			return;
		}
		foreach(Tween tween in runner.tweens){
			tween.over = true;
		}
		runner.tweens.Clear();
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind, Method method){
		if(target == null){
			Debug.LogError("iTween: the object to tween is missing.");
			return;
		}
		Tween tween = new Tween();
		tween.kind = kind;
		tween.method = method;
		tween.args = new Hashtable();
		foreach(DictionaryEntry entry in args){
			tween.args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		tween.ease = tween.args.Contains("easetype") ? (EaseType)tween.args["easetype"] : DefaultEase;
		tween.delayLeft = GetFloat(tween.args, "delay", 0f);

		iTween runner = target.GetComponent<iTween>();
		if(runner == null){
			runner = target.AddComponent<iTween>();
		}
		runner.tweens.Add(tween);
		if(tween.delayLeft <= 0f){
			runner.Begin(tween);
		}
	}

	void Update(){
		float deltaTime = Time.deltaTime;
		// Callbacks may stop tweens or start new ones: step a copy, skipping what has ended.
		Tween[] current = tweens.ToArray();
		foreach(Tween tween in current){
			if(tween.over){
				continue;
			}
			if(!tween.running){
				tween.delayLeft -= deltaTime;
				if(tween.delayLeft <= Epsilon){
					Begin(tween);
				}
				continue;
			}
			tween.elapsed += deltaTime;
			float progress = 1f;
			if(tween.time > 0f && tween.elapsed < tween.time - Epsilon){
				progress = tween.elapsed / tween.time;
			}
			Apply(tween, Ease(tween.ease, progress));
			if(progress >= 1f){
				Complete(tween);
			}
		}
	}

	// Reads where the object is now and fixes where the tween goes; a newer tween of the same kind
	// takes over from a running one.
	private void Begin(Tween tween){
		foreach(Tween other in tweens){
			if(other != tween && other.running && !other.over && other.kind == tween.kind){
				other.over = true;
			}
		}
		tweens.RemoveAll(delegate(Tween ended) { return ended.over; });

		Hashtable args = tween.args;
		Transform t = transform;
		float distance = 0f;
		switch(tween.kind){
		case Kind.Move:
			if(tween.method == Method.By){
				Vector3 amount = Amount(args, Vector3.zero);
				tween.a = t.right * amount.x + t.up * amount.y + t.forward * amount.z;
				distance = tween.a.magnitude;
			}
			else {
				Vector3 now = t.position;
				Vector3 given = now;
				if(args.Contains("position")){
					given = (Vector3)args["position"];
					tween.useX = tween.useY = tween.useZ = true;
				}
				given = Axes(args, given);
				tween.useX |= args.Contains("x");
				tween.useY |= args.Contains("y");
				tween.useZ |= args.Contains("z");
				tween.a = tween.method == Method.To ? now : given;
				tween.b = tween.method == Method.To ? given : now;
				distance = Vector3.Distance(tween.a, tween.b);
				SetPosition(tween, tween.a);
			}
			break;
		case Kind.Rotate:
			if(tween.method == Method.By){
				tween.a = Amount(args, Vector3.zero) * 360f;
			}
			else {
				Vector3 now = t.eulerAngles;
				Vector3 given = Axes(args, now);
				tween.a = now;
				tween.b = new Vector3(now.x + ShortestTurn(given.x - now.x), now.y + ShortestTurn(given.y - now.y), now.z + ShortestTurn(given.z - now.z));
			}
			distance = Vector3.Distance(tween.a, tween.b);
			break;
		case Kind.Scale:
			Vector3 scale = t.localScale;
			if(tween.method == Method.By){
				Vector3 factor = Amount(args, Vector3.one);
				tween.a = scale;
				tween.b = new Vector3(scale.x * factor.x, scale.y * factor.y, scale.z * factor.z);
			}
			else {
				tween.a = Axes(args, scale);
				tween.b = scale;
				t.localScale = tween.a;
			}
			distance = Vector3.Distance(tween.a, tween.b);
			break;
		case Kind.Value:
			tween.a = new Vector3(GetFloat(args, "from", 0f), 0f, 0f);
			tween.b = new Vector3(GetFloat(args, "to", 0f), 0f, 0f);
			distance = Math.Abs(tween.b.x - tween.a.x);
			break;
		}

		float speed = GetFloat(args, "speed", 0f);
		tween.time = speed > 0f ? distance / speed : GetFloat(args, "time", DefaultTime);
		tween.running = true;
	}

	private void Apply(Tween tween, float eased){
		Transform t = transform;
		switch(tween.kind){
		case Kind.Move:
			if(tween.method == Method.By){
				t.position = t.position + tween.a * (eased - tween.lastEased);
			}
			else {
				SetPosition(tween, Lerp(tween.a, tween.b, eased));
			}
			break;
		case Kind.Rotate:
			if(tween.method == Method.By){
				// Turned about its own axes.
				t.rotation = t.rotation * Quaternion.Euler(tween.a * (eased - tween.lastEased));
			}
			else {
				t.eulerAngles = Lerp(tween.a, tween.b, eased);
			}
			break;
		case Kind.Scale:
			t.localScale = Lerp(tween.a, tween.b, eased);
			break;
		case Kind.Value:
			if(tween.args.Contains("onupdate")){
				float value = tween.a.x + (tween.b.x - tween.a.x) * eased;
				Send(gameObject, (string)tween.args["onupdate"], value);
			}
			break;
		}
		tween.lastEased = eased;
	}

	private void Complete(Tween tween){
		tween.over = true;
		tweens.Remove(tween);
		if(!tween.args.Contains("oncomplete")){
			return;
		}
		GameObject receiver = gameObject;
		if(tween.args.Contains("oncompletetarget")){
			receiver = tween.args["oncompletetarget"] as GameObject;
		}
		if(receiver != null){
			Send(receiver, (string)tween.args["oncomplete"], tween.args["oncompleteparams"]);
		}
	}

	private static void Send(GameObject receiver, string method, object value){
		if(value == null){
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
		else {
			receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Only the axes the hash names move, so the game may move the object along the others.
	private void SetPosition(Tween tween, Vector3 target){
		Vector3 now = transform.position;
		transform.position = new Vector3(tween.useX ? target.x : now.x, tween.useY ? target.y : now.y, tween.useZ ? target.z : now.z);
	}

	// The values of the x / y / z keys, the other axes taken from v.
	private static Vector3 Axes(Hashtable args, Vector3 v){
		return new Vector3(GetFloat(args, "x", v.x), GetFloat(args, "y", v.y), GetFloat(args, "z", v.z));
	}

	// What a By tween adds: "amount", or its axes given one by one.
	private static Vector3 Amount(Hashtable args, Vector3 fallback){
		return Axes(args, args.Contains("amount") ? (Vector3)args["amount"] : fallback);
	}

	// Numbers arrive as int, float or double.
	private static float GetFloat(Hashtable args, string key, float fallback){
		if(!args.Contains(key)){
			return fallback;
		}
		return Convert.ToSingle(args[key], CultureInfo.InvariantCulture);
	}

	private static float ShortestTurn(float degrees){
		degrees = degrees % 360f;
		if(degrees > 180f){
			degrees -= 360f;
		}
		else if(degrees < -180f){
			degrees += 360f;
		}
		return degrees;
	}

	private static Vector3 Lerp(Vector3 from, Vector3 to, float f){
		return from + (to - from) * f;
	}

	// The share of the way covered at progress p (0 to 1) for each curve.
	private static float Ease(EaseType ease, float p){
		switch(ease){
		case EaseType.easeInQuad:
			return p * p;
		case EaseType.easeInOutQuad:
			return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
		case EaseType.easeInSine:
			return 1f - (float)Math.Cos(p * Math.PI / 2);
		case EaseType.easeOutSine:
			return (float)Math.Sin(p * Math.PI / 2);
		case EaseType.easeInExpo:
			return p <= 0f ? 0f : (float)Math.Pow(2, 10 * (p - 1));
		case EaseType.easeOutExpo:
			return p >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * p);
		case EaseType.easeInOutExpo:
			if(p <= 0f || p >= 1f){
				return p <= 0f ? 0f : 1f;
			}
			return p < 0.5f ? (float)Math.Pow(2, 20 * p - 10) / 2f : 1f - (float)Math.Pow(2, 10 - 20 * p) / 2f;
		case EaseType.easeInOutBack:
			// Backs off a little before setting out and overshoots a little before settling.
			const float s = 1.70158f * 1.525f;
			if(p < 0.5f){
				float q = 2f * p;
				return q * q * ((s + 1f) * q - s) / 2f;
			}
			float r = 2f * p - 2f;
			return (r * r * ((s + 1f) * r + s) + 2f) / 2f;
		default:
			return p;
		}
	}
}
