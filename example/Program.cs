// The example: the host's part and no more. It registers the game's scenes, loads "menu", then
// reads one command a line from standard input and prints what the screen shows.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	public static void Main() {
		Scenes.Register();
		Host.Load("menu");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Run(line));
	}

	// One command; what can't be done is said, and the run goes on.
	public static string Run(string line) {
		string[] a = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
		try {
			return a.Length == 0 ? "" : Do(a);
		} catch (Exception e) {
			return "cannot: " + e.Message + "\n";
		}
	}

	static string Do(string[] a) {
		switch (a[0]) {
			case "frames":
				for (int i = int.Parse(a[1]); i > 0 && !Host.quit; i--) Host.Frame();
				return "";
			case "press":
				Host.axes[a[1]] = a.Length > 2 ? float.Parse(a[2]) : 1;
				return "";
			case "release":
				Host.axes.Remove(a[1]);
				return "";
			case "key":
				Host.keys.Add(Enum.Parse<KeyCode>(a[1]));
				Host.Frame();
				return "";
			case "tap":
				Host.tapped = a[1];
				Host.Frame();
				return "";
			case "tilt":
				Host.acceleration = new Vector3(float.Parse(a[1]), 0, 0);
				return "";
			case "touch":
				Host.touches = Enumerable.Range(0, (a.Length - 1) / 2).Select(i => new Touch {
					position = new Vector2(float.Parse(a[2 * i + 1]), float.Parse(a[2 * i + 2])), phase = TouchPhase.Stationary }).ToArray();
				return "";
			case "click":
				return Click(Find(a[1]), a[2], a.Length > 3 ? a[3] : null);
			case "enter":
				return Said(Host.Send(Find(a[1]), "OnTriggerEnter", Find(a[2]).GetComponent<Collider>()), a);
			case "leave":
				return Said(Host.Send(Find(a[1]), "OnTriggerExit", Find(a[2]).GetComponent<Collider>()), a);
			case "hit":
				return Said(Host.Send(Find(a[1]), "OnCollisionEnter", new Collision { gameObject = Find(a[2]) }), a);
			case "set":
			case "get":
				return Member(Find(a[1]), a[2], a[0] == "set" ? string.Join(" ", a.Skip(3)) : null);
			case "show":
				return Show();
		}
		return "no such command: " + a[0] + "\n";
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new Exception("no such object: " + name);

	static string Said(bool heard, string[] a) => heard ? "" : a[1] + " has no script that takes " + a[0] + "\n";

	// A public method of a script on the object, with an int, float or string argument; a
	// parameter of another type gets null.
	static string Click(GameObject go, string method, string arg) {
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
			MethodInfo m = b.GetType().GetMethod(method);
			if (m == null) continue;
			m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Select(p => Parse(arg, p.ParameterType)).ToArray(), null);
			return "";
		}
		return "no method " + method + " on " + go.name + "\n";
	}

	// "Component.member" of the object: its value, or set to the given one.
	static string Member(GameObject go, string spec, string value) {
		string[] p = spec.Split('.');
		Component c = go.GetComponents<Component>().FirstOrDefault(x => IsA(x.GetType(), p[0])) ?? throw new Exception("no " + p[0] + " on " + go.name);
		MemberInfo m = c.GetType().GetMember(p[1], Any).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo) ?? throw new Exception("no member " + spec);
		FieldInfo f = m as FieldInfo;
		PropertyInfo prop = m as PropertyInfo;
		if (value == null) return (f != null ? f.GetValue(c) : prop.GetValue(c)) + "\n";
		object v = Parse(value, f?.FieldType ?? prop.PropertyType);
		if (f != null) f.SetValue(c, v); else prop.SetValue(c, v);
		return "";
	}

	static void Show(StringBuilder s, GameObject o, int depth) {
		if (!o.activeInHierarchy) return;
		Text text = o.GetComponent<Text>();
		s.Append(new string(' ', 2 * depth) + o.name + (text != null && text.text != "" ? ": " + text.text : "") + "\n");
		foreach (Transform child in o.transform) Show(s, child.gameObject, depth + 1);
	}

	static bool IsA(Type t, string name) => t != null && (t.Name == name || IsA(t.BaseType, name));

	static object Parse(string s, Type t) {
		if (t == typeof(Vector3)) {
			float[] v = s.Split(',').Select(float.Parse).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		return t == typeof(int) || t == typeof(float) || t == typeof(bool) || t == typeof(string) ? Convert.ChangeType(s, t) : null;
	}

	// The scene, each active object (indented under its parent) with its text, what OnGUI drew in
	// the last frame and the URLs opened.
	static string Show() {
		StringBuilder s = new StringBuilder($"scene {Host.scene}, time scale {Time.timeScale}\n");
		foreach (GameObject o in Host.objects.Where(o => o.transform.parent == null)) Show(s, o, 0);
		foreach (string d in Host.drawn) s.Append("gui: " + d + "\n");
		foreach (string u in Host.urls) s.Append("url: " + u + "\n");
		return s.ToString();
	}
}
