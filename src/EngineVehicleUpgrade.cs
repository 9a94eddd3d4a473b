/*
 * Copies the best active upgrade's first parameter into the vehicle's speedUpgradeModifier, when
 * both the upgrade and its asset exist.
 */
using UnityEngine;
public class EngineVehicleUpgrade : VehicleUpgrade {

	protected override void Setup() {
		base.Setup();
		if (bestUpgradeActive != null && bestUpgradeActive.upgradeAsset != null) {
			GetComponent<ControllableVehicle>().speedUpgradeModifier = bestUpgradeActive.upgradeAsset.upgradeFirstParameter;
		}
	}
}
