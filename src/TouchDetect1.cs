/*
 * Does the same per-step work as TouchDetect but hit-tests touches against five GUITextures
 * through MainCamera, adding a brake area; the merged flags are written to the Car taken from
 * MainControl.mc at Start.
 */
using UnityEngine;

public class TouchDetect1 : MonoBehaviour {

	public GUITexture gui_up;
	public GUITexture gui_down;
	public GUITexture gui_left;
	public GUITexture gui_right;
	public GUITexture gui_brake;

	public Camera MainCamera;
	public bool FW;
	public bool BW;
	public bool TL;
	public bool TR;
	public bool BR;
	public Car carScript;

 

	void FixedUpdate () { //there is no method for multitouch working with UI in unity 4.5

		// All flags restart false each physics step; any touch that has not ended or been canceled
		// can set several of them, so simultaneous touches combine.
		FW = false;
		BW = false;
		TR = false;
		TL = false;
		BR = false;

		foreach (Touch t in Input.touches) {
			
		if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled ){  //check if it is not ended ( one time touch )
				if (gui_up.HitTest(t.position,MainCamera)) FW = true;
				if (gui_down.HitTest(t.position,MainCamera)) BW = true;
				if (gui_left.HitTest(t.position,MainCamera)) TL = true;
				if (gui_right.HitTest(t.position,MainCamera)) TR = true;
				if (gui_brake.HitTest(t.position,MainCamera)) BR = true;
			}
		}

		// When up and down are both held, neither reaches the car; left and right are handled the
		// same way below.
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
		
		// Brake is passed on by itself, with no opposing flag to cancel it.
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
		// carScript is read once here, and FixedUpdate writes through it on every step.
		carScript = MainControl.mc.carScript;
	}

	public void upButtonEvent() {
		foreach (Touch t in Input.touches) {
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled ){  //check if it is not ended ( one time touch )
			}	
		}
	}
}
