/*
 * Lobby coordinator. Start hides every window except the start screen on the first run, or hides
 * only the start screen on later visits. Each button handler activates one window, hides the lobby
 * or the window in lastGuiWindow, and records the new window so Back handlers can close it. Every
 * Update maps Escape to a quit confirmation and keeps the options window visible only while no
 * main window is open. It also shows notices requested through the static pending flags, clearing
 * each flag once shown.
 */
using UnityEngine;

public class LobbyController : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value across scene loads; it becomes false after the first Start.
	/// </summary>
	public static bool firstRun = true;

	public MachinesGuiWindow machinesGuiWindow;

	public ParcelsGuiWindow parcelGuiWindow;

	public GuiWindow lobbyGuiWindow;
	
	public TaskGuiWindow taskGuiWindow;

	public UpgradeGuiWindow upgradeGuiWindow;
	
	public ParcelsToBuyGuiWindow parcelToBuyGuiWindow;
	
	public ConfirmGuiWindow confirmGuiWindow;

	public DenyGuiWindow denyGuiWindow;
	
	public GuiWindow weatherGuiWindow;
	
	public GuiWindow portraitGuiWindow;
	
	public GuiWindow startGuiWindow;
	
	public GuiWindow optionsGuiWindow;
	
	public GuiWindow requestsGuiWindow;
	
	public GuiWindow daySummaryGuiWindow;

	public GuiWindow levelSummaryGuiWindow;
	
	public GuiWindow parcelsSummaryGuiWindow;
	
	public ParcelCompletedGuiWindow parcelCompletedGuiWindow;
	
	public GameObject cash;
	
	public SoLocalizationText quitMessage;

	public void OnQuitButtonClick() {
		Application.Quit();
	}
	
	void Update() {
		
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// The confirm window is given this GameObject and the handler name, so the handler
			// runs on this object once the player confirms.
			confirmGuiWindow.ShowConfirm(gameObject, quitMessage.Text, "OnQuitButtonClick");
		}
		// Options hides quickly when any main window opens; the check below shows it again once
		// none are open.
		if (optionsGuiWindow.activated) {
			if (
				startGuiWindow.activated ||
				taskGuiWindow.activated ||
				machinesGuiWindow.activated ||
				parcelGuiWindow.activated ||
				parcelToBuyGuiWindow.activated ||
				upgradeGuiWindow.activated ||
				parcelsSummaryGuiWindow.activated
				) {
				optionsGuiWindow.OnDeactivateFast();
			}
		}
		if (
			!optionsGuiWindow.activated &&	
			!startGuiWindow.activated &&
			!taskGuiWindow.activated &&
			!machinesGuiWindow.activated &&
			!parcelGuiWindow.activated &&
			!parcelToBuyGuiWindow.activated &&
			!upgradeGuiWindow.activated &&
			!parcelsSummaryGuiWindow.activated
			) {
			optionsGuiWindow.OnActivate();
		}
		
		// If several flags are set in one frame, all their windows open together, and the day
		// summary ends up in lastGuiWindow.
		if (parcelFinishedPending) {
			parcelCompletedGuiWindow.OnActivate();
			lastGuiWindow = parcelCompletedGuiWindow;
			parcelFinishedPending = false;
			TutorialGuiWindow.DisplayTutorial("ParcelButton");        
		}
		
		if (summaryPending) {
			daySummaryGuiWindow.OnActivate();
			lastGuiWindow = daySummaryGuiWindow;
			summaryPending = false;
		}
		
		// The level summary is not stored in lastGuiWindow, so Back handlers still act on the
		// earlier window.
		if (levelUpUnlocksNoticePending) {
			levelSummaryGuiWindow.OnActivate();
			levelUpUnlocksNoticePending = false;
		}
	}
	
	void Start ()
	{
		// The first run leaves the start screen up and hides the lobby; later visits skip straight
		// to the lobby.
		if (firstRun) {
			weatherGuiWindow.OnDeactivateFast();
			portraitGuiWindow.OnDeactivateFast();
			lobbyGuiWindow.OnDeactivateFast();


		} else {
			startGuiWindow.OnDeactivateFast();

		}


		firstRun = false;
		parcelsSummaryGuiWindow.OnDeactivateFast();
		machinesGuiWindow.OnDeactivateFast();
		parcelGuiWindow.OnDeactivateFast();
		taskGuiWindow.OnDeactivateFast();
		upgradeGuiWindow.OnDeactivateFast();
		parcelToBuyGuiWindow.OnDeactivateFast();
		confirmGuiWindow.OnDeactivateFast();
		denyGuiWindow.OnDeactivateFast();

	}
	
	/// <summary>
	/// Leaves the start screen for the lobby and queues the two opening tutorials.
	/// </summary>
	public void OnStartTouch ()
	{
		weatherGuiWindow.OnActivate();
		portraitGuiWindow.OnActivate();
		lobbyGuiWindow.OnActivate();
		startGuiWindow.OnDeactivateFast();
		
		
		TutorialGuiWindow.DisplayTutorial("FirstTutorial");
		TutorialGuiWindow.DisplayTutorial("ParcelButton");
	}

	/// <summary>
	/// Window closed by the Back handlers. It must refer to a window before any handler that reads
	/// it runs.
	/// </summary>
	public GuiWindow lastGuiWindow;
	
	
	
	public void OnParcelFromRequestsButtonClick() {
		requestsGuiWindow.OnDeactivateFast();
		parcelGuiWindow.OnActivate();
		lobbyGuiWindow.OnDeactivateFast();
		lastGuiWindow = parcelGuiWindow;		
	}

	public void OnParcelButtonClick() {
		parcelGuiWindow.OnActivate();
		lobbyGuiWindow.OnDeactivateFast();
		lastGuiWindow = parcelGuiWindow;
	}

	public void OnMachinesButtonClick() {
		machinesGuiWindow.OnActivate();
		lobbyGuiWindow.OnDeactivateFast();
		lastGuiWindow = machinesGuiWindow;
	}
	
	/// <summary>
	/// Private, but still reachable through SendMessage, which calls methods regardless of access.
	/// </summary>
	private void OnRequestsButtonClick() {
		requestsGuiWindow.OnActivate();
		lobbyGuiWindow.OnDeactivateFast();
		lastGuiWindow = requestsGuiWindow;		
	}

	public void OnTaskButtonClick() {
		taskGuiWindow.OnActivate();
		lobbyGuiWindow.OnDeactivateFast();
		lastGuiWindow = taskGuiWindow;
	}
	
	/// <summary>
	/// lastGuiWindow is left unchanged, so it still refers to the window just closed.
	/// </summary>
	public void OnBackButtonClick() {
		lobbyGuiWindow.OnActivate();
		lastGuiWindow.OnDeactivateFast();
		TutorialGuiWindow.DisplayTutorial("ParcelButton");
	}

	public void OnShowUpgradeButtonClick() {
		upgradeGuiWindow.OnActivate();
		lastGuiWindow.OnDeactivateFast();
		lastGuiWindow = upgradeGuiWindow;
	}

	/// <summary>
	/// Takes the same steps as OnShowUpgradeButtonClick.
	/// </summary>
	public void OnAcceptButtonClick() {
		upgradeGuiWindow.OnActivate();
		lastGuiWindow.OnDeactivateFast();
		lastGuiWindow = upgradeGuiWindow;
	}

	public void OnBackFromUpgradeButtonClick() {
		lastGuiWindow.OnDeactivateFast();
		machinesGuiWindow.OnActivate();
		lastGuiWindow = machinesGuiWindow;
	}

	public void OnBackFromParcelsToBuyButtonClick() {
		lastGuiWindow.OnDeactivateFast();
		parcelGuiWindow.OnActivate();
		lastGuiWindow = parcelGuiWindow;
	}

	public void OnShowParcelsToBuyButtonClick() {
		parcelToBuyGuiWindow.OnActivate();
		lastGuiWindow.OnDeactivateFast();
		lastGuiWindow = parcelToBuyGuiWindow;
	}

	/// <summary>
	/// Written by InteractiveGuiObjectUpgradeButton just before it sends its click message.
	/// </summary>
	public static VehicleAsset currentVehicleAsset;

	/// <summary>
	/// These static flags are raised elsewhere and consumed by Update in whichever lobby instance
	/// runs.
	/// </summary>
	public static bool summaryPending;

	public static bool parcelFinishedPending;
    
	public static bool levelUpUnlocksNoticePending;
	
	public void OnBuyButtonClick() {
		confirmGuiWindow.OnActivate();
	}
	
	/// <summary>
	/// Always returns true; SendMessage discards any return value.
	/// </summary>
	public bool OnYesButtonClick() {
		confirmGuiWindow.OnDeactivateFast();
		return true;
	}
	
	public void OnNoButtonClick() {
		confirmGuiWindow.OnDeactivateFast();
	}

	/// <summary>
	/// Closes both the lobby and the window in lastGuiWindow before recording the summary window.
	/// </summary>
	public void OnShowFinishedParcelsButtonClick() {
		parcelsSummaryGuiWindow.OnActivate();
		lobbyGuiWindow.OnDeactivateFast();
		
		lastGuiWindow.OnDeactivateFast();
		lastGuiWindow = parcelsSummaryGuiWindow;
	}

	public void OnBackFromFinishedParcelsButtonClick() {
		lastGuiWindow.OnDeactivateFast();
		parcelGuiWindow.OnActivate();
		lastGuiWindow = parcelGuiWindow;
	}
}
