/*
 * Data for one vehicle: prices, purchase flags, upgrades, and a durability record whose repair
 * timer runs on GameController's clock. The vehicle counts as available only when it is purchased
 * and its repair has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VehicleAsset : ScriptableObject
{
	[Serializable]
	public class VehicleDurability
	{
		public float durability = 100f;
		public DateTime repairStartTime;
		public DateTime repairEndTime;

		public float repairSecondsLeft {
			// Clamped at zero, so a finished repair reads 0 rather than a negative value; a repair
			// that ended 90 s ago gives 0, not -90.
			get { return Mathf.Max(0f, (float)(repairEndTime - GameController.GetTimeNow()).TotalSeconds); }
		}

		public float repairStartSeconds {
			get { return (float)(repairEndTime - repairStartTime).TotalSeconds; }
		}
	}

	public static float damageEdgeValue = 30f;
	public static float maxRepair = 100f;

	public int id;
	public SoLocalizationText vehicleName;
	public Sprite vehicleImage;
	public Mesh vehicleIconMesh;
	public int price;
	public int CCprice;
	public int CCrepairCost;
	public int requiredCCLevel;
	public bool isPurchased;
	public bool isPurchasedAtStart;
	public List<PartUpgradeAsset> upgradeList = new List<PartUpgradeAsset>();
	public float damageTimeMultiplier = 1f;
	public GameObject particleBuyEffect;
	public VehicleDurability vehicleDurability = new VehicleDurability();

	public bool isAvailable {
		get { return isPurchased && vehicleDurability.repairSecondsLeft <= 0f; }
	}
}
