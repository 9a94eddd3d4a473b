/*
 * Editor-made contract template: the tasks it offers, the scene it loads, and whole-number bonus
 * multipliers for cash and experience.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConcractTemplateAsset : ScriptableObject
{
	[Serializable]
	public class AvailableTask
	{
		public TaskAsset taskAsset;
	}

	public List<AvailableTask> availableTasks = new List<AvailableTask>();
	public string sceneName = "simulation";
	public int bonusModifier = 1;
	public int bonusExpModifier = 1;
}
