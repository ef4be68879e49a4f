using UnityEngine;

/// <summary>
/// One waypoint of a driving or racing level. Only the active one is shown; the player's car
/// entering it hands on to the next.
/// </summary>
public class wayPoint : MonoBehaviour {

	public void turnON() {
		gameObject.SetActive(true);
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject == GameControl.gc.plrCar.gameObject) {
			gameObject.SetActive(false);
			GameControl.gc.wpNext();
		}
	}
}
