// The host's part of the engine stand-in: the scenes, the frame loop that calls the scripts, and
// what the player, the screen and physics would give them (input, taps, contacts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		public const float step = 0.02f;
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Each scene is built by a function registered under its name.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static string scene, pending, tapped;
		public static bool quit;

		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];

		public static readonly List<string> drawn = new List<string>(), urls = new List<string>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<(MonoBehaviour owner, IEnumerator body, float until, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
		static int frame;

		// Everything that is not kept goes, then the scene is built and its active scripts wake and
		// start.
		public static void Load(string name) {
			if (!scenes.TryGetValue(name, out Action build)) {
				Console.WriteLine("unknown scene: " + name);
				return;
			}
			foreach (GameObject o in objects.ToArray())
				if (!Kept(o)) Remove(o);
			routines.RemoveAll(r => !r.owner);
			scene = name;
			build();
			Wake();
		}

		static bool Kept(GameObject o) => o.kept || (o.transform.parent != null && Kept(o.transform.parent.gameObject));

		// A scene asked for is loaded once the frame that asked has ended, before the next one runs.
		public static void Frame() {
			if (pending != null) {
				string next = pending;
				pending = null;
				Load(next);
			}
			frame++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Rigidbody body in objects.SelectMany(o => o.components.OfType<Rigidbody>()))
				body.force = body.torque = Vector3.zero;
			Wake();
			if (Time.timeScale > 0) Each("FixedUpdate");
			Each("Update");
			foreach (var r in routines.ToArray())
				if (r.frame < frame && Time.time >= r.until) {
					routines.Remove(r);
					Resume(r.owner, r.body);
				}
			Each("LateUpdate");
			drawn.Clear();
			Each("OnGUI");
			keys.Clear();
			tapped = null;
			foreach (Object o in doomed) Remove(o);
			doomed.Clear();
		}

		static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		// Awake for every active script first, then Start for the enabled ones, each once.
		static void Wake() {
			foreach (MonoBehaviour b in Scripts())
				if (!b.awake && b.gameObject.activeInHierarchy) {
					b.awake = true;
					Call(b, "Awake");
				}
			foreach (MonoBehaviour b in Scripts())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Each(string method) {
			foreach (MonoBehaviour b in Scripts())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, method);
		}

		static void Call(MonoBehaviour b, string method) => b.GetType().GetMethod(method, Any, Type.EmptyTypes)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);

		// Calls the method, by name and with one argument where it takes one, on each script of the
		// object that has it; says whether any had.
		public static bool Send(GameObject go, string method, object arg) {
			bool found = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
				MethodInfo m = b.GetType().GetMethod(method, Any);
				if (m == null) continue;
				found = true;
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			}
			return found;
		}

		// A coroutine runs at once to its first yield, then on later frames: the next one after a
		// null, or once scaled time has passed a WaitForSeconds.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(owner, body);

		static void Resume(MonoBehaviour owner, IEnumerator body) {
			if (owner && body.MoveNext())
				routines.Add((owner, body, body.Current is WaitForSeconds w ? Time.time + w.seconds : 0, frame));
		}

		// What an IMGUI button does: it is recorded, and true once when its texture was tapped.
		internal static bool Tap(Texture image) {
			drawn.Add("Button " + image.name);
			if (tapped != image.name) return false;
			tapped = null;
			return true;
		}

		static void Remove(Object obj) {
			obj.destroyed = true;
			if (!(obj is GameObject go)) return;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
			go.transform.parent = null;
		}

		// A new run: no objects, input, time or saved settings.
		public static void Reset() {
			foreach (GameObject o in objects.ToArray()) Remove(o);
			routines.Clear();
			doomed.Clear();
			axes.Clear();
			keys.Clear();
			drawn.Clear();
			urls.Clear();
			PlayerPrefs.saved.Clear();
			touches = new Touch[0];
			acceleration = Vector3.zero;
			scene = pending = tapped = null;
			quit = false;
			Time.time = 0;
			Time.timeScale = 1;
			Screen.width = 1600;
			Screen.height = 900;
		}
	}

	// The host builds scenes with these.
	public partial class GameObject {
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this, name = name };
			if (c is Transform t) {
				if (transform != null) {
					t.parent = transform.parent;
					transform.parent = null;
					components.Remove(transform);
				}
				transform = t;
			}
			components.Add(c);
			return c;
		}

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
	}
}
