/*
 * Drives a crane from the shared vehicle input. The horizontal axis spins the turret, and the
 * vertical axis slides a railed trolley along its local y between -13 and 0. OnButton0 starts a
 * hook cycle that lowers the hook, picks up or sets down a delivery, then raises the hook again;
 * turret and trolley input is ignored while that cycle runs. Each frame a target marker is placed
 * on the surface below the hook, and the hydraulics sound plays only on frames when the turret or
 * trolley moved.
 */
using UnityEngine;

public class CraneVehicle : ControllableVehicle {

	/// <summary>
	/// The object hanging from the hook, or null when the hook is empty; this decides whether a
	/// drop cycle picks something up or releases it.
	/// </summary>
	public GameObject liftedDelivery;
	public GameObject targetObject;
    public GameObject turretObject;
    public GameObject railedObject;
    public GameObject hookObject;
    float currentTurretRotation = 0.0f;
    float railedObjectCurrentSpeed = 0.0f;

    public float turretRotationSpeed = 1.0f;
    public float railedObjectSpeed = 1.0f;
    /// <summary>
    /// Hook cycle states: dropping runs until something is hit or the hook falls below world y -1,
    /// then pulling runs until the hook's local z returns to 0; at most one of the two is true at a
    /// time.
    /// </summary>
    bool hookIsDropping = false;
    bool hookIsPulling = false;

	protected override void Initialize() {
		base.Initialize();
	}

	protected override void HandleInput() {
		base.HandleInput();
		
		if (PlayerController.currentVehicle == this) {
			// The target marker is visible only while the player controls this crane.
			targetObject.renderer.enabled = true;
		} else {
			targetObject.renderer.enabled = false;
		}
	}

	protected override void HandleMovement() {
		base.HandleMovement();

		// Silenced each frame and turned back on below only if the turret or trolley moved this
		// frame.
		hydraulicsAudio.isSourceEnabled = false;

		if (!hookIsDropping && !hookIsPulling) {
            currentTurretRotation += axisX * Time.deltaTime * turretRotationSpeed * speedUpgradeModifier * durabilitySpeedModifier;
			if (axisX != 0) {
				hydraulicsAudio.isSourceEnabled = true;
			}
        }

        // Wraps the angle back into 0..360, e.g. -2 becomes 358; one correction is applied per
        // frame.
        if (currentTurretRotation < 0.0f) {
			currentTurretRotation += 360.0f;
        }
        if (currentTurretRotation > 360.0f) {
			currentTurretRotation -= 360.0f;
        }

		turretObject.transform.localEulerAngles = new Vector3(0.0f, currentTurretRotation, 0.0f);

        railedObjectCurrentSpeed = railedObjectSpeed * Time.deltaTime * axisY;
        // Proposed trolley height; e.g. speed 1, a 0.02 s frame, axis 1 and both modifiers at 1
        // give a step of +0.02.
        float newPositionRailedObjectY = railedObject.transform.localPosition.y + (railedObjectCurrentSpeed * speedUpgradeModifier * durabilitySpeedModifier);
        
		if (!hookIsDropping && !hookIsPulling)
		{
			 // Inside the open range the move is applied, and a step past either limit snaps to
			 // that limit; a result exactly at -13 or 0 leaves the trolley where it was.
			 if (newPositionRailedObjectY > -13.0f
			     &&
			     newPositionRailedObjectY < 0.0f
			     )
	        {
	            railedObject.transform.localPosition = new Vector3(railedObject.transform.localPosition.x, newPositionRailedObjectY, railedObject.transform.localPosition.z);
				if (axisY != 0) {
					hydraulicsAudio.isSourceEnabled = true;
				}
	        }
	        else
			if (newPositionRailedObjectY < -13.0f)
			{
				  railedObject.transform.localPosition = new Vector3(railedObject.transform.localPosition.x, -13.0f, railedObject.transform.localPosition.z);
			}
	        else
			if (newPositionRailedObjectY > 0.0f)
			{
				railedObject.transform.localPosition = new Vector3(railedObject.transform.localPosition.x, 0.0f, railedObject.transform.localPosition.z);
			}
		   
		}
		
		// Bring and put delivery
		if (hookIsDropping) {
			RaycastHit hit;
			// Empty hook: the drop stops when the hook is below world y -1 or anything lies within
			// 0.4 units beneath it. Only a hit tagged craneLiftedObject is picked up; any other
			// hit sends the hook back empty.
			if (liftedDelivery == null) {
				if (hookObject.transform.position.y < -1) {
					hookIsDropping = false;
					hookIsPulling = true;
				}
				if (Physics.Raycast(hookObject.transform.position, Vector3.down, out hit, 0.4f)) {
					hookIsDropping = false;
					hookIsPulling = true;
					if (hit.collider.tag == "craneLiftedObject") {
						liftedDelivery = hit.collider.gameObject;
						// Parented to the hook so it follows turret, trolley and hook moves; x and
						// z are centred under the hook and its height is kept.
						liftedDelivery.transform.parent = hookObject.transform;
						liftedDelivery.transform.position = new Vector3(hookObject.transform.position.x, 
                                                                        liftedDelivery.transform.position.y, 
                                                                        hookObject.transform.position.z);
						LiftedObject liftedObject = liftedDelivery.GetComponent<LiftedObject>();
						if (liftedObject != null) {
							liftedObject.DisableObject();
						}
					}
				} else {
					// Lowers the hook along its local z at 8 units per second until a hit ends the
					// drop.
					hookObject.transform.localPosition = hookObject.transform.localPosition - new Vector3(0.0f, 0.0f, 8.0f*Time.deltaTime);
				}
			} else {
				if (hookObject.transform.position.y < -1) {
					hookIsDropping = false;
					hookIsPulling = true;
				}
				// Loaded hook: the ray starts at the delivery, and the delivery is released only
				// onto a collider on layer 13 that is not tagged craneLiftedObject. Any other hit
				// pulls the delivery back up, still attached.
				if (Physics.Raycast(liftedDelivery.transform.position, Vector3.down, out hit, 0.4f)) {
					hookIsDropping = false;
					hookIsPulling = true;
					if (hit.collider.tag != "craneLiftedObject" && hit.collider.gameObject.layer == 13) {
						LiftedObject liftedObject = liftedDelivery.GetComponent<LiftedObject>();
						if (liftedObject != null) {
							liftedObject.EnableObject();
						}
						// Unparented and set to the hit height so it rests on the surface;
						// clearing liftedDelivery lets the next cycle pick something up again.
						liftedDelivery.transform.parent = null;
						liftedDelivery.transform.position = new Vector3(liftedDelivery.transform.position.x, 
                                                                        hit.point.y, 
                                                                        liftedDelivery.transform.position.z);
						liftedDelivery = null;
					}
				} else {
					hookObject.transform.localPosition = hookObject.transform.localPosition - new Vector3(0.0f, 0.0f, 8.0f*Time.deltaTime);
				}	
			}
		}

		if (hookIsPulling) {
			// Stops exactly at local z 0, so an overshoot from a long frame is not carried
			// forward.
			if (hookObject.transform.localPosition.z >= 0.0f) {
				hookObject.transform.localPosition = new Vector3(hookObject.transform.localPosition.x, 
                                                                    hookObject.transform.localPosition.y, 
                                                                    0.0f);
				hookIsPulling = false;
			} else {
				hookObject.transform.localPosition = hookObject.transform.localPosition + new Vector3(0.0f, 0.0f, 8.0f*Time.deltaTime);
			}
		}


		RaycastHit targetHit;
		// The ray starts 2 units below the hook and reaches 100 units; on a miss the marker stays
		// where it was.
		if (Physics.Raycast(hookObject.transform.position - new Vector3(0,2, 0), Vector3.down, out targetHit, 100f)) {
			targetObject.transform.position = targetHit.point + new Vector3(0, 0.5f, 0);
		}
	}

	protected override void HandleFixedUpdate() {
		base.HandleFixedUpdate();
	}

	public override void OnButton0() {
		// Ignored while a cycle is already running.
		if (!hookIsPulling && !hookIsDropping) {
			hookIsDropping = true;
		}
	}
}
