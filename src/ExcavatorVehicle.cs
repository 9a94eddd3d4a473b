/*
 * An excavator built on ControllableVehicle. Buttons switch the axes between driving the machine
 * and working the turret and arm, and start the dig, drop and demolish animation clips. Trigger
 * contacts track the dig spot, drop spot and demolish object it is touching. The clip events use
 * these to act on the right object.
 */
using UnityEngine;

public class ExcavatorVehicle : ControllableVehicle {

	public bool isInOperateZone;
	public bool isDigging;
	public bool isDropping;
	public bool isShovelFull;
	public bool isDemolishing;
	public ExcavatorDigSpot currentDigSpot;
	public ExcavatorDropSpot currentDropSpot;
	public DemolishObject currentDemolishObject;
	public float hydraulicsSpeedModifier = 1.0f;

	public GameObject turretObject;
	public GameObject armObject;
	public float driveSpeed = 5.0f;
	public float turnSpeed = 45.0f;
	public float turretRotationSpeed = 30.0f;
	public float armRotationSpeed = 20.0f;
	public float armMinAngle = -30.0f;
	public float armMaxAngle = 30.0f;
	float currentTurretRotation = 0.0f;
	float currentArmAngle = 0.0f;

	protected override void HandleMovement () {
		base.HandleMovement();
		// Durability scales speed in both modes. On top of that, hydraulicsSpeedModifier applies
		// while digging and speedUpgradeModifier while driving, so speed upgrades never change arm
		// or turret speed.
		float step = Time.deltaTime * durabilitySpeedModifier;
		if (isDigging) {
			step *= hydraulicsSpeedModifier;
			// Repeat wraps the turret angle into 0 to 360: for example, 350 plus 20 gives 10.
			currentTurretRotation = Mathf.Repeat(currentTurretRotation + axisX * turretRotationSpeed * step, 360.0f);
			// Clamp holds the arm at its limits: with the defaults -30 to 30, an angle of 25 plus
			// 10 stays at 30.
			currentArmAngle = Mathf.Clamp(currentArmAngle + axisY * armRotationSpeed * step, armMinAngle, armMaxAngle);
		} else {
			step *= speedUpgradeModifier;
			transform.Translate(Vector3.forward * axisY * driveSpeed * step);
			transform.Rotate(Vector3.up * axisX * turnSpeed * step);
		}
		// The angles are written every frame, even while driving, so the turret and arm hold their
		// last working pose.
		turretObject.transform.localEulerAngles = new Vector3(0.0f, currentTurretRotation, 0.0f);
		armObject.transform.localEulerAngles = new Vector3(currentArmAngle, 0.0f, 0.0f);
		if (hydraulicsAudio != null) {
			// The hydraulics sound runs only while digging and at least one axis is non-zero.
			hydraulicsAudio.isSourceEnabled = isDigging && (axisX != 0 || axisY != 0);
		}
	}

	void PlayAnimation (string clip) {
		GetComponentInChildren<Animation>().Play(clip);
	}

	// Work the turret and arm: the axes turn and lift them instead of driving.
	public override void OnButton0 () {
		isDigging = true;
	}

	// Drive again: the axes move and turn the machine.
	public override void OnButton1 () {
		isDigging = false;
	}

	// Dig; the clip's FillShovel event fills the shovel.
	public override void OnButton2 () {
		PlayAnimation("Dig");
	}

	// Drop; the clip's EmptyShovelStart, EmptyShovelEnd and DroppingAnimationEnd events follow.
	public override void OnButton3 () {
		isDropping = true;
		PlayAnimation("Drop");
	}

	// Demolish; the clip's DemolishingAnimationEnd event ends it.
	public override void OnButton4 () {
		isDemolishing = true;
		PlayAnimation("Demolish");
	}

	/// <summary>
	/// A trigger may carry several of these components, and each one found is recorded on its own.
	/// Entering a dig spot also sets isInOperateZone.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		ExcavatorDigSpot digSpot = other.GetComponent<ExcavatorDigSpot>();
		if (digSpot != null) {
			currentDigSpot = digSpot;
			isInOperateZone = true;
		}
		ExcavatorDropSpot dropSpot = other.GetComponent<ExcavatorDropSpot>();
		if (dropSpot != null) {
			currentDropSpot = dropSpot;
		}
		DemolishObject demolishObject = other.GetComponent<DemolishObject>();
		if (demolishObject != null) {
			currentDemolishObject = demolishObject;
		}
	}

	void OnTriggerExit (Collider other) {
		// Only leaving the recorded object clears it, so leaving some other overlapping trigger
		// keeps the current spot.
		if (currentDigSpot != null && other.gameObject == currentDigSpot.gameObject) {
			currentDigSpot = null;
			isInOperateZone = false;
		}
		if (currentDropSpot != null && other.gameObject == currentDropSpot.gameObject) {
			currentDropSpot = null;
		}
		if (currentDemolishObject != null && other.gameObject == currentDemolishObject.gameObject) {
			currentDemolishObject = null;
		}
	}
}
