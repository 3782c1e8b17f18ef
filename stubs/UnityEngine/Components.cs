// Stands in for the Unity engine: the built-in components the scripts use. No rendering, sound or collision.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component {
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;

		// A new parent keeps the world position and rotation.
		public Transform parent {
			get { return mParent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
			set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
		}

		public Quaternion rotation {
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) {
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulerAngles);
			else rotation = Quaternion.Euler(eulerAngles) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

		public override string ToString() { return "position " + position + " scale " + localScale; }
	}

	public enum ForceMode { Acceleration }

	public class Rigidbody : Component {
		Vector3 mVelocity;
		internal bool sleeping;
		public Vector3 angularVelocity, centerOfMass;
		public bool isKinematic;

		// Setting a velocity wakes the body, as in Unity.
		public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; sleeping = false; } }
		public void Sleep() { sleeping = true; }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force * Time.deltaTime; }

		public override string ToString() { return "Rigidbody velocity " + velocity + (isKinematic ? " kinematic" : ""); }
	}

	public class Collider : Component { }

	public class WheelCollider : Collider {
		public float radius = 0.5f;

		// Follows the speed of the rigidbody it is attached to.
		public float rpm {
			// Unity takes rpm from the wheel's own simulated spin, but this treats the body as
			// rolling without slip. For example, at a speed of 10 and a radius of 0.5, it gives
			// 10·60/(2π·0.5) ≈ 191.
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body.velocity.magnitude * 60 / (2 * (float)Math.PI * radius);
				}
				return 0;
			}
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing is heard, and isPlaying stays true once set, whereas in Unity it turns false
		/// when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public override string ToString() { return string.Format("AudioSource volume {0:F2} pitch {1:F2}{2}{3}", volume, pitch, isPlaying ? " played" : "", enabled ? "" : " (disabled)"); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	// Clips are missing art: a clip once played stays current until another is played.
	public class Animation : Behaviour {
		public string current;
		public bool isPlaying { get { return current != null; } }
		public void CrossFade(string animation) { current = animation; }
		public void Play(string animation) { current = animation; }
		public override string ToString() { return "Animation " + current; }
	}

	public class GUIText : Behaviour {
		public string text;
		public override string ToString() { return "GUIText \"" + text + "\""; }
	}

	public class GUITexture : Behaviour {
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// The screen rect is transform.position in viewport units plus the pixel inset.
		public bool HitTest(Vector2 screenPosition) {
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x <= x + pixelInset.width && screenPosition.y >= y && screenPosition.y <= y + pixelInset.height;
		}

		public override string ToString() { return "GUITexture " + color + (enabled ? "" : " (disabled)"); }
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		// The level's first camera.
		public static Camera main {
			// Unity looks for an enabled camera tagged MainCamera, but this takes the first scene
			// object with any Camera, enabled or not.
			get {
				foreach (GameObject go in Host.scene) {
					Camera c = go.GetComponent<Camera>();
					if (c) return c;
				}
				return null;
			}
		}

		// For an orthographic camera: orthographicSize is half the view's height in world units.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			// Every camera is projected as orthographic here, even though Unity cameras are
			// perspective unless set otherwise.
			Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float w = rect.width * Screen.width, h = rect.height * Screen.height, scale = h / (2 * orthographicSize);
			return new Vector3(rect.x * Screen.width + w / 2 + d.x * scale, rect.y * Screen.height + h / 2 + d.y * scale, d.z);
		}

		public override string ToString() { return string.Format("Camera rect {0} size {1:F2}", rect, orthographicSize); }
	}
}
