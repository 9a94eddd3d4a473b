/*
 * Editor-made parcel data: the price, income per turn and its delay in minutes, the completion
 * awards, and an ordered list of development levels. Each level has its own tasks, materials price
 * and scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParcelAsset : ScriptableObject
{
	[Serializable]
	public class PracelProgressLevel
	{
		[Serializable]
		public class AvailableTask
		{
			public TaskAsset taskAsset;
		}

		public List<AvailableTask> availableTasks = new List<AvailableTask>();
		public int materialsPrice;
		public string sceneName = "simulation";
	}

	public int id;
	public SoLocalizationText parcelName;
	public int parcelPrice;
	public int parcelProfitPerTurn;
	public int incomeTimeMinutesDelay;
	public int parcelCashAward;
	public int parcelExperienceAward;
	public List<PracelProgressLevel> parcelProgressLevel = new List<PracelProgressLevel>();
}
