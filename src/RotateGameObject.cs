using UnityEngine;

public class RotateGameObject : MonoBehaviour {
	
	public float rot_speed_x;
	public float rot_speed_y;
	public float rot_speed_z;
	public bool local;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void FixedUpdate () {

		if (local){
			// Local mode spins only about the object's own up axis using rot_speed_x, and the y
			// and z speeds are ignored.
			transform.RotateAroundLocal(Vector3.up,Time.fixedDeltaTime*rot_speed_x);

		}else{
			// Speeds are degrees per second, scaled by the fixed step since this runs in
			// FixedUpdate.
			this.transform.Rotate(Time.fixedDeltaTime*(new Vector3(rot_speed_x, rot_speed_y, rot_speed_z)),Space.World);		
		}
	}	

}
