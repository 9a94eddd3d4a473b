using UnityEngine;

public class GuiController : MonoBehaviour {

	public static GuiController guiController;
	public GameObject vehicleGuiSpot;
	public PauseGuiWindow pauseGuiWindow;

	void Awake () {
		guiController = this;
	}

	public void OnPause () {
		if (GameStatesController.isPaused) {
			return;
		}
		GameStatesController.isPaused = true;
		if (pauseGuiWindow == null) {
			pauseGuiWindow = FindObjectOfType<PauseGuiWindow>();
		}
		pauseGuiWindow.OnActivate();
	}

	public void OnResumeButtonClick () {
		pauseGuiWindow.OnDeactivate();
		GameStatesController.isPaused = false;
	}
}
