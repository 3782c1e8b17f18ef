// Stands in for the Unity engine: time, input, screen, prefs, levels, resources and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		internal static double now;
		public static float timeScale = 1;
		// The frame's step times timeScale, in FixedUpdate too.
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
	}

	public enum KeyCode { Return, Space }
	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch {
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// The host sets the axis, the keys pressed this frame, the touches and the device's acceleration.
	public static class Input {
		public static float horizontal;
		public static Vector3 acceleration;
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();

		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	// Set by the host.
	public static class Screen {
		public static int width { get; set; }
		public static int height { get; set; }
	}

	// Kept for the whole run of the program, across levels.
	public static class PlayerPrefs {
		static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

		public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		// The host's own: every pref, for the Player's `prefs` command.
		public static IEnumerable<KeyValuePair<string, object>> all { get { return prefs; } }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
		public static void Quit() { Host.quit = true; }
	}

	// The art is missing: each path loads a blank placeholder of the type, named after the path, the same one each time.
	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance) {
			Object asset;
			if (!loaded.TryGetValue(path, out asset)) {
				GameObject go = new GameObject(path);
				Host.Prefab(go);
				Component c = (Component)Activator.CreateInstance(systemTypeInstance);
				go.Attach(c);
				loaded[path] = asset = c;
			}
			return asset;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class GUI {
		// Nothing draws here, so no button is ever pressed.
		public static bool Button(Rect position, string text) { return false; }
	}

	public sealed class RequireComponent : Attribute {
		public RequireComponent(Type requiredComponent) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
