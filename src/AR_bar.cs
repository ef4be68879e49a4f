using UnityEngine;

public class AR_bar : MonoBehaviour {

    public WheelController WheelL;
    public WheelController WheelR;
	private Rigidbody RB;
	public float AntiRoll = 5000.0f;

	/// <summary>
	/// Overwrites AntiRoll every physics step, so the inspector value lasts only until the first
	/// FixedUpdate: 50 above 5 m/s, otherwise 0, which turns the bar off at low speed.
	/// </summary>
	void speedCalc () {
		if (RB.velocity.magnitude > 5f)
		{
			AntiRoll = 50.0f;
		}
		else
		{
			AntiRoll = 0.0f;
		}
	}


	// Use this for initialization
	void Start () {
		RB = GetComponent<Rigidbody>();
	}

    private void FixedUpdate()
    {
		speedCalc();
		WheelController.WheelHit hit;
		// A wheel with no ground hit counts as fully extended, 1.0.
		float travelL = 1.0f;
		float travelR = 1.0f;

        bool groundedL = WheelL.GetGroundHit(out hit);
        if (groundedL) {
            travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.springLength;
		}

        bool groundedR = WheelR.GetGroundHit(out hit);
		if (groundedR) {
            travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.springLength;
		}

		// Travel is spring extension as a fraction of springLength. With left 0.6, right 0.2 and
		// AntiRoll 50, the force is 20: left is pushed down and right up.
		var antiRollForce = (travelL - travelR) * AntiRoll;

		if (groundedL) {
			RB.AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position); }
		if (groundedR) {
			RB.AddForceAtPosition(WheelR.transform.up *  antiRollForce, WheelR.transform.position); }
    }

}
