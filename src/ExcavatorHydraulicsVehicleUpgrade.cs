/*
 * Copies the best active upgrade's first parameter into the excavator's hydraulicsSpeedModifier,
 * when both the upgrade and its asset exist.
 */
using UnityEngine;

public class ExcavatorHydraulicsVehicleUpgrade : VehicleUpgrade {

	protected override void Setup() {
		base.Setup();
		if (bestUpgradeActive != null && bestUpgradeActive.upgradeAsset != null) {
			GetComponent<ExcavatorVehicle>().hydraulicsSpeedModifier = bestUpgradeActive.upgradeAsset.upgradeFirstParameter;
		}
	}
}
