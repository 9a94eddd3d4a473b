/*
 * Hides the button's first child while the front loader found at Awake has a full load, and shows
 * it otherwise; the collider stays enabled.
 */
using UnityEngine;

public class InteractiveGuiObjectButtonFrontLoader : InteractiveGuiObjectButton0 {
	private FrontEndVehicle spawnedFel;
	private GameObject childContainer;
	private ExcavatorVehicle spawnedExcavator;

	void Awake() {
		childContainer = transform.GetChild(0).gameObject;
		spawnedFel = PlayerController.currentVehicle.GetComponent<FrontEndVehicle>();
	}

	void Update () {
		if( spawnedFel.isLoadFull )
			childContainer.SetActive(false);
		else
			childContainer.SetActive(true);
	}
}
