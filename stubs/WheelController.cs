// Stand-in for the third-party wheel component that AR_bar reads, which can't be had here. No
// physics finds the ground: whether the wheel touches it, and where, is what the host gives it.
using UnityEngine;

public class WheelController : MonoBehaviour {
	public float radius = 0.3f;
	public float springLength = 0.3f;
	public bool grounded;
	public Vector3 groundPoint;

	public struct WheelHit {
		public Vector3 point;
	}

	public bool GetGroundHit(out WheelHit hit) {
		hit = new WheelHit { point = groundPoint };
		return grounded;
	}
}
