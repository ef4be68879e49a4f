/*
 * Eases the linked swing camera's height and distance toward target values by 0.01 per physics
 * step, pulling it close while this trigger overlaps any collider not tagged resetPoint, finish or
 * FAIL, and restoring the far setting on exit.
 */
using UnityEngine;

public class CameraSensor : MonoBehaviour {

	public CameraSwingman camScript;
	
	public float targetHeight;
	public float targetDistance;
	
	void FixedUpdate () {
		if (camScript.height < targetHeight) camScript.height+=0.01f;
		else if (camScript.height > targetHeight) camScript.height-=0.01f;
		
		if (camScript.distance < targetDistance) camScript.distance+=0.01f;
		else if (camScript.distance > targetDistance) camScript.distance-=0.01f;

	}
	
	void OnTriggerEnter ( Collider other ){
		if (other.gameObject.tag != "resetPoint" && other.gameObject.tag != "finish" && other.gameObject.tag != "FAIL" ) {
			targetHeight = 1.2f;
			targetDistance = 0.05f;
		}
	}
	
	void OnTriggerExit ( Collider other ){
		if (other.gameObject.tag != "resetPoint" && other.gameObject.tag != "finish" && other.gameObject.tag != "FAIL" ) {
			targetHeight = 0.3f;
			targetDistance = 1f;
		}
	}
	
	/// <summary>
	/// Matches the OnTriggerExit values, so the camera starts in its far position.
	/// </summary>
	void Start () {
		targetHeight = 0.3f;
		targetDistance = 1f;
	}
}
