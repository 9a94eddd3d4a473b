/*
 * Orbits a camera around a target at a distance that depends on the viewing angle. Yaw follows the
 * Horizontal2 axis while the chosen mouse button is held, and pitch stays at its start value,
 * clamped to the limits. The radius comes from an ellipse set by a and b, which the mouse wheel
 * scales. Optional panning glides the target toward a clicked point, and each LateUpdate shortens
 * the view when layer 9 or 27 blocks the line from target to camera.
 */
using UnityEngine;

/// <summary>
/// MOUSE_NUN means no button is required, so the action runs every frame.
/// </summary>
public enum MOUSE_BUTTON {MOUSE_NUN=0, MOUSE_LEFT, MOUSE_RIGHT, MOUSE_CENTER};
		
public class VehicleCamera : MonoBehaviour {
	public Transform target;
	public bool automaticParentTarget = false;
	public MOUSE_BUTTON mouseButtonOrbit = MOUSE_BUTTON.MOUSE_RIGHT;
	public MOUSE_BUTTON mouseButtonPan = MOUSE_BUTTON.MOUSE_CENTER;
	public float panningSpeed = 5.0f;
	public float a = 10.0f;
	public float b = 10.0f;
	private float distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public bool isPanning = false;
	public bool isScrolling = true;
	public float scrollSpeed = 1f;
	public float scrollMinDistance = 1f;
	public float scrollMaxDistance = 10f;
	public int panningLayer = 0;
	private float x;
	private float y;
	private float angle;

	private Vector3 newTargetPosition;
	private Vector3 angles;
		
	void Awake () {
		angles = transform.eulerAngles;
	}

	void Start () {
		newTargetPosition = target.position;
		x = angles.y;
		y = angles.x;
		float tmpDistance = distance;
		distance = 7f;
		// Rescales the ellipse from the starting distance of 10 to 7: the ratio is 10/7, so a and
		// b of 10 become 7.
		float ratio = tmpDistance/distance;
		a /= ratio;
		b /= ratio;
		// Make the rigid body not change rotation
		if (rigidbody) {
			rigidbody.freezeRotation = true;
		}
		orbit();
		scroll();
	}
		
	void LateUpdate() {
		if (automaticParentTarget) {
			target = transform.parent;
		}
		if (mouseButtonOrbit == MOUSE_BUTTON.MOUSE_NUN || 
			(mouseButtonOrbit == MOUSE_BUTTON.MOUSE_LEFT && Input.GetMouseButton(0)) ||
			(mouseButtonOrbit == MOUSE_BUTTON.MOUSE_RIGHT && Input.GetMouseButton(1)) || 
			(mouseButtonOrbit == MOUSE_BUTTON.MOUSE_CENTER && Input.GetMouseButton(2))) {
			orbit();
		}
		if (isPanning) {
			panning();
		}
		if (isScrolling) {
			scroll();
		}
		
		RaycastHit rayCastHit;
		Ray ray = new Ray(target.transform.position, (transform.position - target.transform.position).normalized);
		float viewDistance = distance;
		// Only the view distance shrinks on a hit; distance itself is kept, so the camera moves
		// back out once the obstruction clears.
		if (Physics.Raycast(ray, out rayCastHit, distance, (1 << 9) | (1 << 27)))
		{
			viewDistance = Mathf.Abs((target.transform.position - rayCastHit.point).magnitude);
		}

		// Placed along its own backward axis, relative to its parent.
		transform.localPosition = transform.localRotation * new Vector3(0.0f, 0.0f, -viewDistance);
	}

	private void orbit() {
		if (target) {
            // Yaw is wrapped before the input is added; with Horizontal2 at 1 and xSpeed 250, each
            // call adds 5 degrees.
            if(x > 360)
            {
                x -= 360;
            }
			if(x < 0)
            {
                x += 360;
            }

			x += Input.GetAxis("Horizontal2") * xSpeed * 0.02f;
			Debug.Log("x "+x);
			y = clampAngle(y, yMinLimit, yMaxLimit);
			calcRotation(x, y);
			calcDistance();
		}
	}
		
	private void panning() {
		if (mouseButtonPan == MOUSE_BUTTON.MOUSE_NUN ||
			(mouseButtonPan == MOUSE_BUTTON.MOUSE_LEFT && Input.GetMouseButton(0)) ||
			(mouseButtonPan == MOUSE_BUTTON.MOUSE_RIGHT && Input.GetMouseButton(1)) || 
			(mouseButtonPan == MOUSE_BUTTON.MOUSE_CENTER && Input.GetMouseButton(2))) {
			snap();
		}
		target.position = Vector3.Lerp(target.position, newTargetPosition, Time.deltaTime*panningSpeed);
	}

	private void snap() {
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit rayCastHit;
		// panningLayer is used as a bit mask of layers to exclude; at 0, every layer can be hit.
		if (Physics.Raycast(ray, out rayCastHit, 4000, ~panningLayer))
		{
			newTargetPosition = rayCastHit.point;
		}
	}

	private void calcRotation(float x, float y) {
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		transform.rotation = rotation;
	}

	/// <summary>
	/// Polar radius of an ellipse, a*b/sqrt(a²sin²θ + b²cos²θ), where θ is the angle between the
	/// target-to-camera vector and target.forward; θ of 0 or 180 gives a, and θ of 90 gives b.
	/// </summary>
	private void calcDistance() {
		Vector3 targetingVector = transform.position - target.position;
		float seta = Vector3.Angle(targetingVector, target.forward);
		float c = (Mathf.Pow( a, 2)*Mathf.Pow(b, 2));
		float d = Mathf.Pow( a, 2)*Mathf.Pow(Mathf.Sin(seta*Mathf.Deg2Rad), 2) + Mathf.Pow(b, 2)*Mathf.Pow(Mathf.Cos(seta*Mathf.Deg2Rad), 2);
		distance = Mathf.Sqrt(c/d);
	}

	private void scroll() {
		// MOUSE WHEEL ZOOM
		if (Input.GetAxis("Mouse ScrollWheel") > 0.0f && distance >= scrollMinDistance) {
			float tmpDist = distance;
			distance += -Input.GetAxis("Mouse ScrollWheel")*scrollSpeed;
			if (distance < scrollMinDistance) {
				distance = scrollMinDistance;
			}
			float ratio = tmpDist/distance;
			a /= ratio;
			b /= ratio;
		}
		// MOUSE WHEEL ZOOM
		if (Input.GetAxis("Mouse ScrollWheel") < 0.0f && distance <= scrollMaxDistance) {
			float tmpDist = distance;
			distance += -Input.GetAxis("Mouse ScrollWheel")*scrollSpeed;
			if (distance > scrollMaxDistance) {
				distance = scrollMaxDistance;
			}
			float ratio = tmpDist/distance;
			a /= ratio;
			b /= ratio;
		}
	}
		
	private float clampAngle(float angle, float min, float max) {
		// One wrap toward the ±360 range before clamping, so 370 becomes 10 and is then clamped to
		// the limits.
		if (angle < -360f) {
			angle += 360f;
		}
		if (angle > 360f) {
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
	
	public void init() {
		// Resets yaw and pitch to the rotation captured in Awake, then recomputes the pose and
		// distance.
		x = angles.y;
		y = angles.x;
		orbit();
		scroll();
	}
	
	public void setTargetPosition(Vector3 targetPos) {
		newTargetPosition = targetPos;
	}
}
