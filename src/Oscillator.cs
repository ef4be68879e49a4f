/*
 * Bobs the object vertically about its Start position: y is start y plus yOffset plus height times
 * the cosine of time×speed degrees, ping-ponged within 0..360, while x and z stay fixed.
 */
using UnityEngine;

public class Oscillator : MonoBehaviour
{
	

	[Range(0, 500)]
	public float speed;
	
	[Range(-2, 2)]
	public  float height;
	
	[Range(-2, 2)]
	public  float yOffset;
	
	public Vector3 initialPosition;
	
	void Start()
	{
		initialPosition = transform.position;
	}
	
	void Update()
	{ 
		transform.position = new Vector3(
			initialPosition.x, 
			initialPosition.y + yOffset + Mathf.Cos(Mathf.PingPong(Time.time * speed, 360.0f) * Mathf.Deg2Rad) * height, 
			initialPosition.z);
	}
}
