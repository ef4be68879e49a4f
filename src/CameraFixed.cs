using UnityEngine;

/// <summary>
/// Only stores TargetLookAt. Start and Update do nothing.
/// </summary>
public class CameraFixed : MonoBehaviour {

	public Transform TargetLookAt;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
