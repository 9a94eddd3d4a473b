using System;
using System.Collections.Generic;
using UnityEngine;

public class VehicleUpgrade : MonoBehaviour {

	[Serializable]
	public class UpgradeEntry {
		public PartUpgradeAsset upgradeAsset;
	}

	// Ordered from the weakest to the best part; the last purchased one is active.
	public List<UpgradeEntry> upgradeEntries;
	[HideInInspector]
	public UpgradeEntry bestUpgradeActive;

	void Start () {
		Setup();
	}

	protected virtual void Setup () {
		bestUpgradeActive = null;
		foreach (UpgradeEntry entry in upgradeEntries) {
			if (entry.upgradeAsset.isPurchased) {
				bestUpgradeActive = entry;
			}
		}
	}
}
