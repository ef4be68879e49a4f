using UnityEngine;

/// <summary>
/// Checkpoint marker: Car respawns at the one with the highest num it has passed.
/// </summary>
public class resetPoint : MonoBehaviour {

	public int num;
}
