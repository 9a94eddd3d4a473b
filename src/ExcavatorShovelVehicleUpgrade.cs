/*
 * Copies the best active upgrade's first parameter into shovelSize, which changes both how much
 * each dig removes and how much each drop adds.
 */
using UnityEngine;

public class ExcavatorShovelVehicleUpgrade : VehicleUpgrade {

	protected override void Setup() {
		base.Setup();
		if (bestUpgradeActive != null && bestUpgradeActive.upgradeAsset != null) {
			GetComponent<ExcavatorDiggingController>().shovelSize = bestUpgradeActive.upgradeAsset.upgradeFirstParameter;
		}
	}
}
