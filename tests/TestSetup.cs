// Tests share the engine and the game's statics, so they run one at a time from a fresh engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSetup {
	// A fresh engine and the game's statics as at a first launch.
	public static void Fresh () {
		Engine.Reset();
		LobbyController.firstRun = true;
		LobbyController.summaryPending = LobbyController.parcelFinishedPending = LobbyController.levelUpUnlocksNoticePending = false;
		TutorialGuiWindow.currentTutorial = null;
		InteractiveCamera.busy = false;
		StageController.currentParcel = null;
		StageController.lastTasksInContract = new List<TaskAsset>();
		StageController.finishedParcelType = -1;
		GameStatesController.isPaused = false;
		RepairSimulationGuiWindow.isOnScreen = false;
		GameController.bonusTaskCashMultiply = GameController.bonusTaskExpMultiply = 1;
		GoogleIAB.testPurchasesPaid = false;
		WeatherController.currentWeather = null;
		typeof(GoogleMobileAdsScript).GetField("lastAdTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f); // no ad asked yet
	}

	// Tasks of the example's data set: 0 gravel (the loader's), 1 digging (the excavator's), 2 lifting (the crane's).
	public static List<TaskAsset> Tasks (params int[] which) {
		TaskAsset[] all = GameController.instance.concractTemplateList.SelectMany(c => c.availableTasks).Select(a => a.taskAsset).Distinct().ToArray();
		return which.Select(i => all[i]).ToList();
	}
}
