// Stand-in for iTween, the tweening library: moves, scales and colour fades run in the frame loop,
// with delay, time, pingPong, easeOutExpo, ignoretimescale, and onstart/oncomplete sent to their target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween {
	public enum LoopType { none, pingPong }
	public enum EaseType { linear, easeOutExpo }

	static readonly List<Tween> running = new List<Tween>();

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Vector(target, args, "position", false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Vector(target, args, "position", true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Vector(target, args, "scale", false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Vector(target, args, "scale", true); }

	// The position or the local scale, to the given value, or from it back to the current one.
	static void Vector(GameObject target, Hashtable args, string key, bool from) {
		Transform t = target.transform;
		bool move = key == "position";
		Func<Vector3> get = () => move ? t.position : t.localScale;
		Action<Vector3> set = v => { if (move) t.position = v; else t.localScale = v; };
		Vector3 to = from ? get() : (Vector3)args[key];
		if (from) set((Vector3)args[key]);
		Run(target, args, () => {
			Vector3 start = get();
			return p => set(Vector3.Lerp(start, to, p));
		});
	}

	// A light's colour.
	public static void ColorTo(GameObject target, Hashtable args) {
		// Only a Light is tinted in this stub, whereas iTween's ColorTo also colours the target's
		// renderer materials.
		var light = target.GetComponent<Light>();
		Run(target, args, () => {
			Color from = light.color, to = (Color)args["color"];
			return p => light.color = Color.Lerp(from, to, p);
		});
	}
	// A widget's alpha, from "a" back to its own.
	public static void ColorFrom(GameObject target, Hashtable args) {
		var widget = target.GetComponent<UIWidget>();
		float to = widget.alpha, from = Convert.ToSingle(args["a"]);
		widget.alpha = from;
		Run(target, args, () => p => widget.alpha = from + (to - from) * p);
	}

	public static void Stop() {
		foreach (var t in running) t.stopped = true;
		running.Clear();
	}
	public static void Stop(GameObject target) {
		foreach (var t in running.FindAll(t => t.target == target)) { t.stopped = true; running.Remove(t); }
	}

	// start runs once the delay is over and returns what applies the eased progress.
	static void Run(GameObject target, Hashtable args, Func<Action<float>> start) {
		var t = new Tween {
			target = target, start = start,
			delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0,
			time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1,
			pingPong = Equals(args["looptype"], LoopType.pingPong),
			outExpo = Equals(args["easetype"], EaseType.easeOutExpo),
			realTime = Equals(args["ignoretimescale"], true),
			onstart = args["onstart"] as string, oncomplete = args["oncomplete"] as string,
			startTarget = args["onstarttarget"] as GameObject ?? target,
			completeTarget = args["oncompletetarget"] as GameObject ?? target,
		};
		running.Add(t);
		Engine.tickers.Add(t.Tick);
	}

	class Tween {
		public GameObject target, startTarget, completeTarget;
		public Func<Action<float>> start;
		public Action<float> apply;
		public float delay, time, p;
		public int direction = 1;
		public bool pingPong, outExpo, realTime, stopped;
		public string onstart, oncomplete;

		public bool Tick() {
			if (stopped || target == null) { running.Remove(this); return false; }
			if (!target.activeInHierarchy) return true;
			float dt = realTime ? Engine.Step : Time.deltaTime;
			if (delay > 0) { delay -= dt; return true; }
			if (apply == null) {
				apply = start();
				Send(startTarget, onstart);
			}
			p = Mathf.Clamp01(p + direction * dt / time);
			apply(outExpo && p < 1 ? 1 - (float)Math.Pow(2, -10 * p) : p);
			if (p > 0 && p < 1) return true;
			Send(completeTarget, oncomplete);
			direction = -direction;
			if (pingPong && !stopped) return true;
			running.Remove(this);
			return false;
		}

		static void Send(GameObject to, string method) {
			if (method != null) to.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
