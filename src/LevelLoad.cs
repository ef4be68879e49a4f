using UnityEngine;

/// <summary>
/// Script of the "levelload" scene: loads the scene that the menu or level named in DATA.
/// </summary>
public class LevelLoad : MonoBehaviour {

	void Start () {
		Application.LoadLevel(DATA.gd.levelToLoad);
	}
}
