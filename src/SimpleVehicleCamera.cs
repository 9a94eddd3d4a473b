/*
 * Follows the target at a fixed offset that turns with the target's yaw. Start stores the camera's
 * position and rotation relative to the target with the yaw removed. LateUpdate reapplies them,
 * rotated by the current yaw plus targetRotation.
 */
using UnityEngine;

public class SimpleVehicleCamera : MonoBehaviour {

	public Transform target;
	public float targetRotation = 0;
	public float difference = 0;

	Vector3 offset;
	Quaternion rotationOffset;

	void Start () {
		Quaternion unturn = Quaternion.Euler(0, -target.eulerAngles.y, 0);
		offset = unturn * (transform.position - target.position);
		rotationOffset = unturn * transform.rotation;
	}

	public void ResetRotation () {
		targetRotation = 0;
		difference = 0;
	}

	void LateUpdate () {
		Quaternion turn = Quaternion.Euler(0, target.eulerAngles.y + targetRotation, 0);
		transform.position = target.position + turn * offset;
		transform.rotation = turn * rotationOffset;
	}
}
