// Stands in for the engine's player loop. These are the host's own calls, not Unity's: the Player
// and the tests register level builders, make prefabs, run frames and read the scene through them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		public static bool quit;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static int pendingLevel = -1, frameCount;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// A fresh run of the program: no scene, no prefs, time running.
		public static void Reset() {
			Load(-1);
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			AudioListener.volume = 1;
			quit = false;
			Input.horizontal = 0;
			Input.acceleration = Vector3.zero;
			Input.touches.Clear();
		}

		// Prefabs are assets: Find does not see them and they get no frames.
		public static void Prefab(GameObject go) {
			scene.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
		}

		// As a scene load: every scene object goes, the builder runs, then Awake on the whole level.
		public static void Load(int level) {
			foreach (GameObject go in scene.ToArray()) Kill(go);
			coroutines.Clear();
			doomed.Clear();
			pendingLevel = -1;
			if (level < 0) return;
			Application.loadedLevel = level;
			levels[level]();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray()) Call(c, "Awake", null);
		}

		public static void Frame(float step) {
			frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && !b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			Each("FixedUpdate");
			foreach (GameObject go in scene.ToArray()) {
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb && !rb.isKinematic && !rb.sleeping) go.transform.position += rb.velocity * Time.deltaTime;
			}
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			Resume(true);
			foreach (Object o in doomed.ToArray()) Kill(o);
			doomed.Clear();
			if (pendingLevel >= 0) Load(pendingLevel);
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene) list.AddRange(go.GetComponents<MonoBehaviour>());
			return list;
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.started && !b.destroyed) Call(b, message, null);
		}

		internal static void Awake(GameObject go) {
			foreach (Component c in go.components.ToArray()) Call(c, "Awake", null);
			foreach (Transform child in go.transform.children.ToArray()) Awake(child.gameObject);
		}

		static void Kill(Object o) {
			GameObject go = o as GameObject;
			if (go) {
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				go.transform.parent = null;
				scene.Remove(go);
				foreach (Component c in go.components) c.destroyed = true;
			} else if (o is Component) {
				((Component)o).gameObject.components.Remove((Component)o);
			}
			o.destroyed = true;
		}

		// A coroutine it starts is named after the method, so StopCoroutine can stop it by that name.
		internal static object Call(Component c, string method, object arg) {
			Type type = c.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((type, method), out m))
				methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			object result;
			try {
				result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Log(e.InnerException);
				return null;
			}
			return result is IEnumerator ? Run((MonoBehaviour)c, (IEnumerator)result, method) : result;
		}

		// A script's exception is logged, as Unity does, and the frame goes on; standard output stays the game's.
		// The method named is the deepest one outside the runtime, the script's own.
		static void Log(Exception e) {
			MethodBase site = Array.Find(new StackTrace(e).GetFrames(), f => f.GetMethod()?.Module != typeof(object).Module)?.GetMethod();
			Console.Error.WriteLine("{0}: {1} ({2}.{3})", e.GetType().Name, e.Message, site?.DeclaringType, site?.Name);
		}

		// A coroutine runs at once up to its first yield.
		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		// As in Unity, a coroutine that throws is logged and ends.
		static void Step(Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Log(e);
				more = false;
			}
			if (!more) {
				c.done = true;
				return;
			}
			c.frame = frameCount;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.until = wait == null ? 0 : Time.now + wait.seconds;
		}

		static void Resume(bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.owner.destroyed || c.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && (c.frame == frameCount || Time.now + 1e-5 < c.until)) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}
	}
}
