/*
 * Ends the level when the car enters this trigger, or the object tagged ball does for a ball
 * finish. It sets MainControl.END, cuts the car's motor and calls MainControl.Finished. References
 * come from MainControl.mc, which must be set before Start.
 */
using UnityEngine;

public class Finish : MonoBehaviour {

    public Car carScript;
    public MainControl controlScript;
    public bool ball;
	// Use this for initialization
	void Start () {
        carScript = MainControl.mc.carScript;
        controlScript = MainControl.mc;
	}
	
	void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "CAR" && !ball) {
            MainControl.END = true;
            carScript.finishLevel();
            controlScript.Finished();
        }
        if (other.gameObject.tag == "ball" && ball) {
            MainControl.END = true;
            carScript.finishLevel();
            controlScript.Finished();
        }
    }
}
