// Stand-in for the engine (UnityEngine): Application, Screen, PlayerPrefs, Resources, Debug and the Android bridge.
// Plain: what the code asks of the device is kept (and printed) for a run to read; nothing is faked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;
		public static void OpenURL(string url) { openedURLs.Add(url); Console.WriteLine("[Application] OpenURL " + url); }
		public static void Quit() { quitRequested = true; Console.WriteLine("[Application] Quit"); }
		// The licence check stays in force.
		public static bool HasProLicense() { return false; }
	}

	public static class Screen {
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
	}

	// In memory, for the run.
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Resources {
		// The folder that stands for the project's Resources folders; a host may set it.
		public static string root = "Resources";
		// Each file of root/path is a blank asset named as the file (without its extension).
		public static T[] LoadAll<T>(string path) where T : Object {
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => {
				T asset = (T)Activator.CreateInstance(typeof(T), true);
				asset.name = Path.GetFileNameWithoutExtension(f);
				return asset;
			}).ToArray();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// The Android bridge: each object stands for what the code built (a class, a call's result, a new object with its
	// arguments); Call is printed, and startActivity keeps its intent in startedActivities.
	public class AndroidJavaObject {
		public static readonly List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();
		public readonly string className;
		public readonly object[] args;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }

		public void Call(string methodName, params object[] args) {
			Console.WriteLine("[Android] " + this + "." + methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "startActivity") startedActivities.Add((AndroidJavaObject)args[0]);
		}
		public T CallStatic<T>(string methodName, params object[] args) {
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + methodName, args) : default;
		}
		public T GetStatic<T>(string fieldName) {
			if (typeof(T) == typeof(string) && className == "android.content.Intent" && fieldName == "ACTION_VIEW") return (T)(object)"android.intent.action.VIEW";
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
		}
		public override string ToString() { return args.Length == 0 ? className : className + "(" + string.Join(", ", args) + ")"; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
