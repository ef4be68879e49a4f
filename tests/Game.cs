using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the example: its scenes, the menu loaded.
public abstract class Game {
	protected Game() {
		Host.Reset();
		Scenes.Register();
		Host.Load("menu");
	}

	// Commands typed at the example; each must be done without a word back.
	protected static void Do(params string[] lines) {
		foreach (string line in lines) Assert.Equal("", Program.Run(line));
	}

	protected static string Show() => Program.Run("show");
	protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	protected static bool Shown(params string[] names) => names.All(n => GameObject.Find(n) != null);
	protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
}

// Three figures equal to two decimals.
public class Near : System.Collections.Generic.IEqualityComparer<(float, float, float)>, System.Collections.Generic.IEqualityComparer<(float, float)> {
	static bool Eq(float a, float b) => System.Math.Abs(a - b) < 0.01f;
	public bool Equals((float, float, float) a, (float, float, float) b) => Eq(a.Item1, b.Item1) && Eq(a.Item2, b.Item2) && Eq(a.Item3, b.Item3);
	public bool Equals((float, float) a, (float, float) b) => Eq(a.Item1, b.Item1) && Eq(a.Item2, b.Item2);
	public int GetHashCode((float, float, float) a) => 0;
	public int GetHashCode((float, float) a) => 0;
}
