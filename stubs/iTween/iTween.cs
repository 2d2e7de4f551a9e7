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

	public static void MoveTo(GameObject target, Hashtable args) {
		Transform t = target.transform;
		Run(target, args, () => Between(t.position, (Vector3)args["position"], v => t.position = v));
	}
	public static void MoveFrom(GameObject target, Hashtable args) {
		Transform t = target.transform;
		Vector3 to = t.position;
		t.position = (Vector3)args["position"];
		Run(target, args, () => Between(t.position, to, v => t.position = v));
	}
	public static void ScaleTo(GameObject target, Hashtable args) {
		Transform t = target.transform;
		Run(target, args, () => Between(t.localScale, (Vector3)args["scale"], v => t.localScale = v));
	}
	public static void ScaleFrom(GameObject target, Hashtable args) {
		Transform t = target.transform;
		Vector3 to = t.localScale;
		t.localScale = (Vector3)args["scale"];
		Run(target, args, () => Between(t.localScale, to, v => t.localScale = v));
	}
	// A light's colour.
	public static void ColorTo(GameObject target, Hashtable args) {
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

	static Action<float> Between(Vector3 from, Vector3 to, Action<Vector3> set) {
		return p => set(Vector3.Lerp(from, to, p));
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
