using UnityEngine;

/// <summary>
/// The player's car in driving and racing levels, moved by the impacts that the UI buttons and the
/// power slider write into GameControl.
/// </summary>
public class carDriver : MonoBehaviour {

	public AudioSource sndEngine;

	public void resetCar(Transform wp) {
		rigidbody.velocity = Vector3.zero;
		transform.position = wp.position;
		transform.rotation = wp.rotation;
	}

	// Upright again, facing the same way.
	public void flipCar() {
		rigidbody.velocity = Vector3.zero;
		transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
	}

	void FixedUpdate () {
		GameControl gc = GameControl.gc;
		if (gc.START || gc.PAUSE || gc.FINISH) return;
		rigidbody.AddForce(transform.forward * ((gc.IFW - gc.IBW) * gc.IPW));
		rigidbody.AddTorque(transform.up * ((gc.IR - gc.IL) * gc.IPW));
	}
}
