// Stand-in for the Unity engine's player loop (UnityEngine): scenes, messages by name, coroutines
// and the frame loop. A frame is 0.02 s of real time and 0.02 x timeScale of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float Step = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		// The scene builders by name, which the host registers.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		// Work run once a frame after Update, until it returns false (tweens, fades).
		public static readonly List<Func<bool>> tickers = new List<Func<bool>>();
		public static bool quit;
		internal static string pending;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static bool loading;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator it;
			public float until;
		}

		// Everything goes, as when the program starts anew.
		public static void Reset() {
			foreach (var g in objects.ToList()) Destroy(g);
			routines.Clear();
			tickers.Clear();
			pending = null;
			quit = false;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Input.Clear();
			PlayerPrefs.Reload();
			Social.Active = new Social.Local();
		}

		// Every object not kept by DontDestroyOnLoad is destroyed and the scene's builder runs.
		public static void LoadScene(string name) {
			foreach (var g in objects.Where(g => !Root(g).kept).ToList()) Destroy(g);
			loading = true;
			scenes[name]();
			loading = false;
			foreach (var b in behaviours.ToList())
				if (!b.awoken && b.gameObject.activeInHierarchy) Wake(b);
		}

		static GameObject Root(GameObject g) {
			return g.transform.parent == null ? g : Root(g.transform.parent.gameObject);
		}

		/// <summary>
		/// Destroying here calls OnDestroy with no OnDisable before it. Unity calls OnDisable first
		/// on an active behaviour.
		/// </summary>
		static void Destroy(GameObject g) {
			foreach (var b in g.components.OfType<MonoBehaviour>()) Call(b, "OnDestroy", null);
			foreach (var c in g.components) { c.destroyed = true; behaviours.Remove(c as MonoBehaviour); }
			g.destroyed = true;
			objects.Remove(g);
		}

		public static void Frame() {
			for (bool again = true; again;) {
				again = false;
				foreach (var b in behaviours.ToList())
					if (!b.started && b.gameObject.activeInHierarchy) { b.started = again = true; Call(b, "Start", null); }
			}
			Time.deltaTime = Step * Time.timeScale;
			Time.unscaledDeltaTime = Step;
			if (Time.timeScale > 0) {
				// FixedUpdate runs exactly once a frame with the frame's deltaTime. Unity runs it
				// on its own fixed step, zero or more times a frame.
				Each("FixedUpdate");
				Physics.Simulate(Time.deltaTime);
			}
			Each("Update");
			foreach (var t in tickers.ToList())
				if (!t()) tickers.Remove(t);
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Step;
			Resume(false);
			Each("LateUpdate");
			Resume(true);
			Input.EndFrame();
			if (pending != null) {
				string scene = pending;
				pending = null;
				LoadScene(scene);
			}
		}

		static void Each(string method) {
			foreach (var b in behaviours.ToList())
				if (b.started && b.gameObject.activeInHierarchy) Call(b, method, null);
		}

		internal static void Wake(MonoBehaviour b) {
			if (loading) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			Call(b, "OnEnable", null);
		}

		// The method of that name with 0 or 1 parameter, public or not, on the behaviour's class or a base.
		static MethodInfo Find(Type type, string name, bool withValue) {
			MethodInfo[] found;
			if (!methods.TryGetValue((type, name), out found)) {
				var all = new List<MethodInfo>();
				for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methods[(type, name)] = found = all.ToArray();
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? found.FirstOrDefault();
		}

		internal static bool Call(MonoBehaviour b, string name, object value) {
			var m = Find(b.GetType(), name, value != null);
			if (m == null) return false;
			var p = m.GetParameters();
			if (p.Length == 1 && value is IConvertible && !p[0].ParameterType.IsInstanceOfType(value))
				value = Convert.ChangeType(value, p[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			try { m.Invoke(b, p.Length == 1 ? new[] { value } : null); }
			catch (Exception e) { Debug.LogError((e as TargetInvocationException)?.InnerException ?? e); }
			return true;
		}

		internal static void Message(IList<GameObject> targets, string method, object value, SendMessageOptions options) {
			var receivers = targets.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			bool received = false;
			foreach (var b in receivers) received |= Call(b, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Runs to its first yield at once, as in Unity.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it) {
			// A coroutine starts here even on an inactive object, and Resume drops it at the next
			// frame. Unity refuses to start it and logs an error.
			var r = new Routine { owner = owner, it = it };
			if (Advance(r)) routines.Add(r);
		}

		static bool Advance(Routine r) {
			try {
				if (!r.it.MoveNext()) return false;
			}
			catch (Exception e) { Debug.LogError(e); return false; }
			var wait = r.it.Current as WaitForSeconds;
			if (wait != null) r.until = Time.time + wait.seconds;
			return true;
		}

		static void Resume(bool endOfFrame) {
			foreach (var r in routines.ToList()) {
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.it.Current is WaitForEndOfFrame != endOfFrame || r.it.Current is WaitForSeconds && Time.time < r.until) continue;
				if (!Advance(r)) routines.Remove(r);
			}
		}
	}

	public class WaitForEndOfFrame {}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
