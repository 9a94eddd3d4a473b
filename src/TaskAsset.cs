/*
 * Data for one task: localized description, reward, experience, required vehicle and part, and
 * material texts.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskAsset : ScriptableObject
{
	public SoLocalizationText description;
	public int reward;
	public int exp;
	public VehicleAsset requiredVehicle;
	public PartUpgradeAsset requiredVehiclePart;
	public List<SoLocalizationText> requiredMaterial = new List<SoLocalizationText>();
	public bool isListed = true;
}
