/*
 * Pausing sets the shared paused flag and opens the pause window. Resuming closes the window and
 * then clears the flag. The latest object to wake becomes guiController.
 */
using UnityEngine;

public class GuiController : MonoBehaviour {

	public static GuiController guiController;
	public GameObject vehicleGuiSpot;
	public PauseGuiWindow pauseGuiWindow;

	void Awake () {
		guiController = this;
	}

	public void OnPause () {
		GameStatesController.isPaused = true;
		pauseGuiWindow.OnActivate();
	}

	public void OnResumeButtonClick () {
		pauseGuiWindow.OnDeactivate();
		GameStatesController.isPaused = false;
	}
}
