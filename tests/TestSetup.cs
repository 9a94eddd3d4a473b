// Tests share the engine and the game's statics, so they run one at a time from a fresh engine.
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
		StageController.lastTasksInContract = new System.Collections.Generic.List<TaskAsset>();
		StageController.finishedParcelType = -1;
		GameStatesController.isPaused = false;
		RepairSimulationGuiWindow.isOnScreen = false;
		GameController.bonusTaskCashMultiply = GameController.bonusTaskExpMultiply = 1;
		GoogleIAB.testPurchasesPaid = false;
		WeatherController.currentWeather = null;
	}
}
