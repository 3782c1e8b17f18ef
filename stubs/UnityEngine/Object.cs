// Stands in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		string mName;
		internal bool destroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		/// <summary>
		/// Only this conversion treats a destroyed object as gone. Unlike in Unity, == is not
		/// overloaded, so a destroyed object still compares unequal to null.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Host.doomed.Add(obj); }

		public static Object Instantiate(Object original) {
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			GameObject copy = Copy(source, null);
			copy.name = source.name + "(Clone)";
			Host.Awake(copy);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent) {
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
					go.Attach((Component)c.MemberwiseClone());
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, go.transform);
			return go;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform = new Transform();
		public int layer;

		public GameObject(string name) {
			this.name = name;
			Attach(transform);
			Host.scene.Add(this);
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			return c;
		}

		// Calls the named method, private ones too, on every component; one that returns IEnumerator runs as a coroutine.
		public void SendMessage(string methodName, object value = null) {
			// A name that no component has is skipped silently, whereas Unity's SendMessage
			// requires a receiver by default and logs an error.
			foreach (Component c in components.ToArray())
				Host.Call(c, methodName, value);
		}

		public static GameObject Find(string name) { return Host.scene.Find(go => go.name == name); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public override string ToString() { return GetType().Name; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(string methodName) { return Host.Call(this, methodName, null) as Coroutine; }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.Run(this, routine, null); }

		// Stops only the coroutines that were started by this name on this behaviour.
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == this && c.name == methodName) c.done = true;
		}

		public override string ToString() { return GetType().Name + (enabled ? "" : " (disabled)"); }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done, endOfFrame;
		internal int frame;
		internal double until;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
