// Stand-in for the game engine (Unity 4.6 API) that the scripts in src/ were written for: only the
// types and members that the scripts call. There is no physics and no rendering here; the host
// (Host.cs) runs the frames and gives what physics, screen and player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object tests false, as a missing one does.
		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		// Copies the name and tag to the position; the scripts' one copied object, the explosion,
		// holds nothing else.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original, copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// The object goes at the end of the frame.
		public static void Destroy(Object obj) => Host.doomed.Add(obj);

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
	}

	public partial class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public GameObject gameObject => this;
		public AudioSource audio => GetComponent<AudioSource>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

		// This object and its active children, depth first.
		public T[] GetComponentsInChildren<T>() where T : Component =>
			components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf)
				.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		// An active object by name, or by a "Parent/Child" path that ends at it.
		public static GameObject Find(string name) {
			string[] path = name.Split('/');
			return Host.objects.FirstOrDefault(o => o.activeInHierarchy && OnPath(o.transform, path, path.Length - 1));
		}

		static bool OnPath(Transform t, string[] path, int i) =>
			t != null && t.gameObject.name == path[i] && (i == 0 || OnPath(t.parent, path, i - 1));

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();

		// The engine's old shortcuts to a component on the same object.
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Position and rotation are kept relative to the parent; the world ones are worked out from it.
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.inverse * value;
		}

		// Its children, as foreach meets them.
		public IEnumerator GetEnumerator() => children.GetEnumerator();

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 InverseTransformPoint(Vector3 position) => rotation.inverse * (position - this.position);

		// Turns the forward axis to the target, keeping the top up.
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(Quaternion.Degrees(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z))), Quaternion.Degrees(Math.Atan2(d.x, d.z)), 0);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo) {
			Quaternion turn = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
		}

		// The axis is taken in local space and the angle in radians.
		public void RotateAroundLocal(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle / Mathf.Deg2Rad, axis);
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition, anchorMin, anchorMax;
	}

	// Time and deltaTime are scaled by timeScale; the host advances them each frame.
	public static class Time {
		public static float deltaTime, time, timeScale = 1;
		public static float fixedDeltaTime = Host.step;
	}

	public static class Input {
		public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float value) ? value : 0;
		public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
		public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
		public static Vector3 acceleration => Host.acceleration;
		public static Touch[] touches => Host.touches;
	}

	public enum KeyCode { Escape }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	// Kept in memory for the run; a missing key reads 0.
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

		public static int GetInt(string key) => saved.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => saved[key] = value;
		public static float GetFloat(string key) => saved.TryGetValue(key, out object v) && v is float f ? f : 0;
		public static void SetFloat(string key, float value) => saved[key] = value;
	}

	public static class Application {
		public static bool isEditor => false;

		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) => Host.pending = name;
		public static void Quit() => Host.quit = true;

		// Nothing is rendered here, so there is no picture to save.
		public static void CaptureScreenshot(string filename) { }

		public static void OpenURL(string url) {
			Host.urls.Add(url);
			Console.WriteLine("open url: " + url);
		}
	}

	public static class Screen {
		public static int width = 1600, height = 900;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class AudioClip : Object { }

	// Forces add up here for the frame, with the turn they give about the centre of mass.
	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass, force, torque;

		public void AddForce(Vector3 force) => this.force += force;
		public void AddTorque(Vector3 torque) => this.torque += torque;

		public void AddForceAtPosition(Vector3 force, Vector3 position) {
			AddForce(force);
			AddTorque(Vector3.Cross(position - (transform.position + transform.rotation * centerOfMass), force));
		}
	}

	public class Collider : Component {
		public Bounds bounds;
	}

	public class WheelCollider : Collider {
		public float motorTorque, brakeTorque, steerAngle, rpm;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class MeshRenderer : Behaviour { }

	public class Camera : Behaviour { }

	public class Texture : Object { }

	public class Sprite : Object { }

	public class GUITexture : Behaviour {
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition, Camera camera) => pixelInset.Contains(screenPosition);
	}
}
