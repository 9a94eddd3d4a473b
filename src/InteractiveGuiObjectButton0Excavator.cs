/*
 * Shows or hides an excavator action button each frame, based on the state of the excavator found
 * at Awake. Child 0 and the collider are switched together, so a hidden button cannot be hit by
 * InteractiveCamera's raycast or clicked. Button5 is never switched here.
 */
using UnityEngine;

public class InteractiveGuiObjectButton0Excavator : InteractiveGuiObjectButton0 {
	ExcavatorVehicle spawnedExcavator;

	void Awake() {
		// Read once at Awake. If the current vehicle has no ExcavatorVehicle at that point, this
		// stays null and Update does nothing.
		spawnedExcavator = PlayerController.currentVehicle.GetComponent<ExcavatorVehicle>();
	}

	void Update () {
		if( spawnedExcavator == null )
			return;

		if( buttonFunction == ButtonFunctions.Button0 ) {
			if( spawnedExcavator.isInOperateZone && !spawnedExcavator.isDigging && !spawnedExcavator.isDropping ) {
				transform.GetChild(0).gameObject.SetActive (true);
				collider.enabled = true;
			} else {
				transform.GetChild(0).gameObject.SetActive (false);
				collider.enabled = false;
			}
		}
		if( buttonFunction == ButtonFunctions.Button1 ) {
			if( spawnedExcavator.isDigging ) {
				transform.GetChild(0).gameObject.SetActive (true);
				collider.enabled = true;
			} else {
				transform.GetChild(0).gameObject.SetActive (false);
				collider.enabled = false;
			}
		}
		if( buttonFunction == ButtonFunctions.Button2 ) {
			// The dig spot is checked for null before fullness is read, so a missing spot just
			// hides the button.
			if(!spawnedExcavator.isDigging && spawnedExcavator.currentDigSpot != null && spawnedExcavator.currentDigSpot.fullness > 0 && !spawnedExcavator.isShovelFull ) {
				transform.GetChild(0).gameObject.SetActive (true);
				collider.enabled = true;
			} else {
				transform.GetChild(0).gameObject.SetActive (false);
				collider.enabled = false;
			}
		}
		if( buttonFunction == ButtonFunctions.Button3 ) {
			if( spawnedExcavator.currentDropSpot != null && spawnedExcavator.isShovelFull && !spawnedExcavator.isDropping ) {
				transform.GetChild(0).gameObject.SetActive (true);
				collider.enabled = true;
			} else {
				transform.GetChild(0).gameObject.SetActive (false);
				collider.enabled = false;
			}
		}
		if( buttonFunction == ButtonFunctions.Button4 ) {
			// Button4 appears only while a demolish target exists and no demolition is running.
			if( spawnedExcavator.currentDemolishObject != null && !spawnedExcavator.isDemolishing ) {
				transform.GetChild(0).gameObject.SetActive (true);
				collider.enabled = true;
			} else {
				transform.GetChild(0).gameObject.SetActive (false);
				collider.enabled = false;
			}
		}

	}


}
