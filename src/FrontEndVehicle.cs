/*
 * A loader that carries one load of loadSize at a time. Button 0 takes the load from the dig spot
 * it is in, and button 1 puts it into the drop spot. Trigger contacts track which spots those are.
 */
using UnityEngine;

public class FrontEndVehicle : ControllableVehicle {

	public bool isLoadFull;
	public float loadSize = 0.1f;
	public float driveSpeed = 5.0f;
	public float turnSpeed = 45.0f;
	public ExcavatorDigSpot currentDigSpot;
	public ExcavatorDropSpot currentDropSpot;

	protected override void HandleMovement () {
		base.HandleMovement();
		// Both the speed upgrade and durability scale driving and turning.
		float step = Time.deltaTime * speedUpgradeModifier * durabilitySpeedModifier;
		transform.Translate(Vector3.forward * axisY * driveSpeed * step);
		transform.Rotate(Vector3.up * axisX * turnSpeed * step);
	}

	// Load at a dig spot.
	public override void OnButton0 () {
		// Needs an empty bucket and a spot with fullness above zero. A spot at 0.05 still gives a
		// full 0.1 load, leaving its fullness at -0.05.
		if (!isLoadFull && currentDigSpot != null && currentDigSpot.fullness > 0) {
			currentDigSpot.OnDig(loadSize);
			isLoadFull = true;
		}
	}

	// Unload at a drop spot.
	public override void OnButton1 () {
		if (isLoadFull && currentDropSpot != null) {
			currentDropSpot.OnDrop(loadSize);
			isLoadFull = false;
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.GetComponent<ExcavatorDigSpot>() != null) {
			currentDigSpot = other.GetComponent<ExcavatorDigSpot>();
		}
		if (other.GetComponent<ExcavatorDropSpot>() != null) {
			currentDropSpot = other.GetComponent<ExcavatorDropSpot>();
		}
	}

	void OnTriggerExit (Collider other) {
		if (currentDigSpot != null && other.gameObject == currentDigSpot.gameObject) {
			currentDigSpot = null;
		}
		if (currentDropSpot != null && other.gameObject == currentDropSpot.gameObject) {
			currentDropSpot = null;
		}
	}
}
