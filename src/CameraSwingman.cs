using UnityEngine;

public class CameraSwingman : MonoBehaviour
{
    public Transform target;
    public float distance = 1.0f;
    public float height = 0.3f;
    public float heightDamping = 3.0f;
    public float rotationDamping = 10.0f;
	public bool tempRise;
	public static float angleAdjust = 0.0f;
	
	void FixedUpdate () {
		// Rises 0.05 per physics step, capped at 10 on failure and 3 for tempRise. CameraSensor
		// only pulls back 0.01 per step.
		if (MainControl.FAIL && height < 10) {
			distance+=0.01f;
			height+=0.05f;
		}
		
		if (tempRise && height <3) {
			distance+=0.01f;
			height+=0.05f;
		}
	}
	
    void LateUpdate()
    {
        // Early out if we don't have a target
        if (!target)
            return;

        // angleAdjust is static, so it is shared by every camera using this script.
        float wantedAngle = target.eulerAngles.y + angleAdjust;
        float wantedHeight = target.position.y + height;

        // The damping factor scales with frame time. At 10 and 60 fps, t is about 0.17, closing a
        // sixth of the gap each frame.
        float currentAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentAngle = Mathf.LerpAngle(currentAngle, wantedAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.position;
        // Only yaw is used, so the offset stays horizontal whatever the car's pitch or roll.
        transform.position -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        Vector3 temp3 = transform.position;
        // Horizontal position snaps to the target every frame. Only height and yaw are damped.
        temp3.y = currentHeight;
        transform.position = temp3;

        // Always look at the target
        transform.LookAt(target);
    }
}
