/*
 * The one game object kept across scene loads: the player's cash, CC, experience and day, the
 * vehicle, parcel and contract lists, and their save and load through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// The first GameController to wake; any later copy destroys itself in Awake.
	/// </summary>
	public static GameController instance = null;

	/// <summary>
	/// Both switches are read from PlayerPrefs in Load and written by SaveSoundState and
	/// SaveMusicState.
	/// </summary>
	public bool isSoundOn = true;
	public bool isMusicOn = true;
	public bool isDebug = false;
	public int levelUpCCAmount = 10;
	public int startingCash = 0;
	public int startingCC = 0;

	public List<VehicleAsset> vehicleList = new List<VehicleAsset>();
	public List<ParcelAsset> parcelList = new List<ParcelAsset>();
	public List<ConcractTemplateAsset> concractTemplateList = new List<ConcractTemplateAsset>();

	/// <summary>
	/// Kept in statics so any scene can read them without the instance; Load fills them and Save
	/// writes them back.
	/// </summary>
	public static int cash;
	public static int cc;
	public static int experience;
	/// <summary>
	/// Raised by ObjectivesController when a stage finishes.
	/// </summary>
	public static int day = 1;
	public static int bonusTaskCashMultiply = 1;
	public static int bonusTaskExpMultiply = 1;

	/// <summary>
	/// Worked out from experience on every read; it is never stored.
	/// </summary>
	public static int level {
		get { return ExperienceToCurrentLevel(experience); }
	}

	private void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			// Load runs only for the first instance, so returning to a scene does not reload the
			// saved values over the live ones.
			Load();
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	public static int LevelToExperience (int level) {
		// Total experience needed for a level: level 1 needs 0, level 2 needs 100, level 3 needs
		// 300, level 4 needs 600.
		return 50 * level * (level - 1);
	}

	public static int ExperienceToCurrentLevel (int exp) {
		int level = 1;
		// Climbs while the next level's threshold fits. For 350 experience it passes 100 and 300,
		// stops at 600, and gives level 3; 0 or negative experience gives 1.
		while (LevelToExperience(level + 1) <= exp) {
			level++;
		}
		return level;
	}

	public static void AddExperience (int amount) {
		experience += amount;
	}

	public static DateTime GetTimeNow () {
		return DateTime.Now;
	}

	public static string DateToString (DateTime date) {
		// Ticks in invariant digits, so StringToDate reads the value back unchanged whatever the
		// device's culture.
		return date.Ticks.ToString(CultureInfo.InvariantCulture);
	}

	public static DateTime StringToDate (string date) {
		// A missing or empty value reads as DateTime.MinValue; text that isn't a whole number
		// makes long.Parse throw.
		if (string.IsNullOrEmpty(date)) {
			return DateTime.MinValue;
		}
		return new DateTime(long.Parse(date, CultureInfo.InvariantCulture));
	}

	public static List<VehicleAsset> GetVehicleList () {
		return instance.vehicleList;
	}

	public static List<ParcelAsset> GetParcelList () {
		return instance.parcelList;
	}

	public static List<ConcractTemplateAsset> GetConcractTemplateList () {
		return instance.concractTemplateList;
	}

	static string VehicleKey (int id, string what) {
		// Keys take the form "vehicle 3 durability".
		return "vehicle " + id + " " + what;
	}

	static string UpgradeKey (VehicleAsset vehicle, int index) {
		// Upgrades are keyed by their position in upgradeList, so reordering that list moves saved
		// purchases onto other upgrades.
		return VehicleKey(vehicle.id, "upgrade " + index + " purchased");
	}

	private void Load () {
		cash = PlayerPrefs.GetInt("cash", startingCash);
		cc = PlayerPrefs.GetInt("cc", startingCC);
		experience = PlayerPrefs.GetInt("experience", 0);
		day = PlayerPrefs.GetInt("day", 1);
		// The inspector values act as defaults until the switches are first saved.
		isSoundOn = PlayerPrefs.GetInt("sound", isSoundOn ? 1 : 0) == 1;
		isMusicOn = PlayerPrefs.GetInt("music", isMusicOn ? 1 : 0) == 1;

		foreach (VehicleAsset vehicle in vehicleList) {
			// Vehicles bought at start count as purchased without any key. The purchased key is
			// written only by SaveVehicleState.
			vehicle.isPurchased = vehicle.isPurchasedAtStart || PlayerPrefs.GetInt(VehicleKey(vehicle.id, "purchased"), 0) == 1;
			// A vehicle with nothing saved starts at full durability (maxRepair) with MinValue
			// repair times.
			vehicle.vehicleDurability.durability = PlayerPrefs.GetFloat(VehicleKey(vehicle.id, "durability"), VehicleAsset.maxRepair);
			vehicle.vehicleDurability.repairStartTime = StringToDate(PlayerPrefs.GetString(VehicleKey(vehicle.id, "repair start"), string.Empty));
			vehicle.vehicleDurability.repairEndTime = StringToDate(PlayerPrefs.GetString(VehicleKey(vehicle.id, "repair end"), string.Empty));
			for (int i = 0; i < vehicle.upgradeList.Count; i++) {
				PartUpgradeAsset upgrade = vehicle.upgradeList[i];
				// An upgrade with nothing saved keeps its asset's current isPurchased as the
				// default.
				upgrade.isPurchased = PlayerPrefs.GetInt(UpgradeKey(vehicle, i), upgrade.isPurchased ? 1 : 0) == 1;
			}
		}
	}

	/// <summary>
	/// Writes cash, CC, experience, day and each vehicle's durability, repair times and upgrade
	/// purchases. Vehicle purchases, sound, music and parcel data are written by their own methods.
	/// </summary>
	public static void Save () {
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetInt("cc", cc);
		PlayerPrefs.SetInt("experience", experience);
		PlayerPrefs.SetInt("day", day);

		foreach (VehicleAsset vehicle in instance.vehicleList) {
			PlayerPrefs.SetFloat(VehicleKey(vehicle.id, "durability"), vehicle.vehicleDurability.durability);
			PlayerPrefs.SetString(VehicleKey(vehicle.id, "repair start"), DateToString(vehicle.vehicleDurability.repairStartTime));
			PlayerPrefs.SetString(VehicleKey(vehicle.id, "repair end"), DateToString(vehicle.vehicleDurability.repairEndTime));
			for (int i = 0; i < vehicle.upgradeList.Count; i++) {
				PlayerPrefs.SetInt(UpgradeKey(vehicle, i), vehicle.upgradeList[i].isPurchased ? 1 : 0);
			}
		}
	}

	// The purchase whole: the vehicle and the money paid for it.
	public static void SaveVehicleState (int id) {
		PlayerPrefs.SetInt(VehicleKey(id, "purchased"), 1);
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetInt("cc", cc);
	}

	public static void SaveSoundState () {
		PlayerPrefs.SetInt("sound", instance.isSoundOn ? 1 : 0);
	}

	public static void SaveMusicState () {
		PlayerPrefs.SetInt("music", instance.isMusicOn ? 1 : 0);
	}

	public static int GetParcelType (int slot) {
		// A type of -1 means no parcel has been saved in that slot.
		return PlayerPrefs.GetInt("parcel " + slot + " type", -1);
	}

	public static void SaveParcelType (int slot, int type) {
		PlayerPrefs.SetInt("parcel " + slot + " type", type);
	}

	public static int GetParcelProgress (int slot) {
		// Progress 0 marks a free slot; ParcelContainer takes the first such slot when buying.
		return PlayerPrefs.GetInt("parcel " + slot + " progress", 0);
	}

	public static void SaveParcelProgress (int slot, int progress) {
		PlayerPrefs.SetInt("parcel " + slot + " progress", progress);
	}

	public static int GetParcelMaterialProgress (int slot) {
		return PlayerPrefs.GetInt("parcel " + slot + " material progress", 0);
	}

	public static void SaveParcelMaterialProgress (int slot, int progress) {
		PlayerPrefs.SetInt("parcel " + slot + " material progress", progress);
	}

	public static string GetParcelNextIncomeTime (int slot) {
		return PlayerPrefs.GetString("parcel " + slot + " next income", string.Empty);
	}

	public static void SaveParcelNextIncomeTime (int slot, string time) {
		PlayerPrefs.SetString("parcel " + slot + " next income", time);
	}

	public static string GetBonusContractTime () {
		return PlayerPrefs.GetString("bonus contract time", string.Empty);
	}

	public static void SaveBonusContractTime (string time) {
		PlayerPrefs.SetString("bonus contract time", time);
	}

	public static string GetBonusExpTime () {
		return PlayerPrefs.GetString("bonus exp time", string.Empty);
	}

	public static void SaveBonusExpTime (string time) {
		PlayerPrefs.SetString("bonus exp time", time);
	}

	public static int GetProjectNextRandomizeDay () {
		return PlayerPrefs.GetInt("project next randomize day", 0);
	}

	public static void SaveProjectNextRandomizeDay (int day) {
		PlayerPrefs.SetInt("project next randomize day", day);
	}

	public static int GetProjectDeadlineDay () {
		return PlayerPrefs.GetInt("project deadline day", 0);
	}

	public static void SaveProjectDeadlineDay (int day) {
		PlayerPrefs.SetInt("project deadline day", day);
	}

	public static int GetProjectParcelType () {
		// -1 means no project parcel type is saved.
		return PlayerPrefs.GetInt("project parcel type", -1);
	}

	public static void SaveProjectParcelType (int type) {
		PlayerPrefs.SetInt("project parcel type", type);
	}
}
