/*
 * Polls every live touch each physics step, tests its screen position against the collider bounds
 * of four UI buttons, and turns the result into drive flags on the Car taken from MainControl.mc
 * at Start.
 */
using UnityEngine;

public class TouchDetect : MonoBehaviour {

	public Camera MainCamera;
	public bool FW;
	public bool BW;
	public bool TL;
	public bool TR;
	public bool BR;
	public Car carScript;	
	public UnityEngine.UI.Button upBtn;
	public UnityEngine.UI.Button downBtn;
	public UnityEngine.UI.Button leftBtn;
	public UnityEngine.UI.Button rightBtn;

	void FixedUpdate () { //there is no method for multitouch working with UI in unity 4.5
	
		Vector3 pos;

		// Flags are cleared every step, so a button counts as held only while some touch is on it
		// during this step.
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;


		foreach (Touch t in Input.touches) {		
			pos=t.position;
			//**** not testing ended (tap off) touches!!! 
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled ){  //check if it is not ended ( one time touch )

				if (upBtn.collider.bounds.Contains(pos)) FW = true;
				if (downBtn.collider.bounds.Contains(pos)) BW = true;
				if (leftBtn.collider.bounds.Contains(pos)) TL = true;
				if (rightBtn.collider.bounds.Contains(pos)) TR = true;

			}
		}

		// Opposite directions cancel: holding both forward and back, or neither, leaves the car
		// with both false; steering below works the same.
		if (FW == true && BW == false){
			carScript.BW = false;
			carScript.FW = true;
		} else if (FW == false && BW == true) {
			carScript.FW = false;
			carScript.BW = true;
		} else {
			carScript.FW = false;
			carScript.BW = false;
		}
		
		if (TL == true && TR == false){
			carScript.TR = false;
			carScript.TL = true;
		} else if (TL == false && TR == true) {
			carScript.TL = false;
			carScript.TR = true;
		} else {
			carScript.TR = false;
			carScript.TL = false;
		}
		
		if (BR==true){
			carScript.BR = true;
		} else {
			carScript.BR = false;
		}

	} //END Update

	void Start() {
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;
		carScript = MainControl.mc.carScript;
	}

}
