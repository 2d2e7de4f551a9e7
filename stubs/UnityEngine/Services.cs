// Stand-in for Unity's services (UnityEngine): time, input fed by the host, PlayerPrefs kept in a
// key=value file, Application, Debug, audio, Animator, Light, Social, and the Android bridge
// (a device stand-in that prints its calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime, unscaledDeltaTime, timeScale = 1, realtimeSinceStartup;
		internal static float time;
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static void Hold(KeyCode key) { held.Add(key); }
		public static void Release(KeyCode key) { if (held.Remove(key)) released.Add(key); }
		internal static void EndFrame() { released.Clear(); }
		internal static void Clear() { held.Clear(); released.Clear(); }
	}

	// PlayerPrefs.txt in the working folder, or the file that PLAYERPREFS names.
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs;
		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; } }
		static Dictionary<string, string> All {
			get {
				return prefs ?? (prefs = File.Exists(FilePath)
					? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
					: new Dictionary<string, string>());
			}
		}
		internal static void Reload() { prefs = null; }

		public static int GetInt(string key, int defaultValue = 0) {
			string v;
			int i;
			return All.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0) {
			string v;
			float f;
			return All.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
		public static void SetInt(string key, int value) { All[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { All[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void Save() { File.WriteAllLines(FilePath, All.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Application {
		public static void LoadLevel(string name) {
			if (Engine.scenes.ContainsKey(name)) Engine.pending = name;
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Warnings and errors print like plain messages in this stub, with no severity or stack
		/// trace, unlike Unity's console log.
		/// </summary>
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public class AudioClip : Object {}

	// Playing prints the clip's name unless the listener is muted.
	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1;
		public void Play() { if (AudioListener.volume > 0) Console.WriteLine("[sound] " + (clip != null ? clip.name : gameObject.name)); }
		/// <summary>
		/// Stop does nothing here, unlike Unity, which halts the source; loop, volume and pitch are
		/// never read.
		/// </summary>
		public void Stop() {}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Animator : Component {
		/// <summary>
		/// Only prints the trigger's name, where Unity would set the parameter for the state
		/// machine.
		/// </summary>
		public void SetTrigger(string name) { Console.WriteLine("[animator] " + name); }
	}

	public class Light : Component {
		public Color color = Color.white;
	}

	public static class Social {
		public static ISocialPlatform Active = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		// The default platform, whose user stays signed out.
		internal class Local : ISocialPlatform, ILocalUser {
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ReportProgress(string id, double progress, Action<bool> callback) { callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		}
	}

	public class AndroidJavaObject {
		readonly string name;
		public AndroidJavaObject(string name) { this.name = name; }
		/// <summary>
		/// No Java is reached: the field's value is a new object named by the dotted path, where
		/// Unity reads the static field through JNI.
		/// </summary>
		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(name + "." + field); }
		public void Call(string method, params object[] args) { Console.WriteLine("[android] " + name + "." + method + "(" + string.Join(", ", args) + ")"); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
