/*
 * Shows and drives one bought parcel in the parcels window. It pays for the current level's
 * materials through the confirm window. It starts that level's mission by handing the parcel,
 * slot, level and tasks to StageController and then loading the level's scene. Once every level is
 * done it collects income. currentDevLevel counts from 1, so Level reads the entry at
 * currentDevLevel - 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoughtParcelContainer : MonoBehaviour {

	public TextMesh parcelName;
	public TextMesh currentLevel;
	public TextMesh availableTasks;
	public TextMesh requiredVehiclesText;
	public TextMesh requiredMaterialsText;
	public TextMesh expText;
	public GameObject containerMaterials;
	public GameObject containerMission;
	public GameObject doneItems;
	public GameObject inProgressItems;
	public GameObject collectButton;
	public ParcelAsset parcelAsset;
	public int currentDevLevel;
	public int boughtParcelId;
	public int currentPaidMaterialsLevel;
	public ParcelsGuiWindow parcelGuiWindow;
	public List<TaskAsset> taskList = new List<TaskAsset>();
	public SoLocalizationText confirmText;

	private ConfirmGuiWindow confirmGuiWindow;
	private DenyGuiWindow denyGuiWindow;

	private void Start () {
		confirmGuiWindow = FindObjectOfType<ConfirmGuiWindow>();
		denyGuiWindow = FindObjectOfType<DenyGuiWindow>();
	}

	private void Update () {
		// Shown only past the last level and when this slot's income is ready. With 3 levels,
		// currentDevLevel must be 4 or more.
		collectButton.SetActive(currentDevLevel - 1 >= parcelAsset.parcelProgressLevel.Count && ParcelsGuiWindow.IsIncomeAvailable(boughtParcelId));
	}

	private ParcelAsset.PracelProgressLevel Level {
		get { return parcelAsset.parcelProgressLevel[currentDevLevel - 1]; }
	}

	public void OnPayMaterialsButtonClick () {
		if (GameController.cash >= Level.materialsPrice) {
			string message = confirmText.Text.Replace("[item]", parcelAsset.parcelName.Text).Replace("[price]", "" + Level.materialsPrice);
			// ConfirmGuiWindow later calls OnConfrimYesButtonClick on this object by name through
			// SendMessage, so that method's name must stay as it is.
			confirmGuiWindow.ShowConfirm(gameObject, message, "OnConfrimYesButtonClick");
		} else {
			denyGuiWindow.OnDeny();
		}
	}

	public void OnConfrimYesButtonClick () {
		GameController.cash -= Level.materialsPrice;
		// Stores the current level as the slot's material progress, and Save then writes the
		// reduced cash.
		GameController.SaveParcelMaterialProgress(boughtParcelId, currentDevLevel);
		GameController.Save();
		parcelGuiWindow.RefreshWindow();
	}

	public void OnStartMissionButtonClick () {
		StageController.currentParcel = parcelAsset;
		StageController.currentParcelId = boughtParcelId;
		StageController.currentParcelLevel = currentDevLevel;
		// A copy, so later changes to taskList do not reach the stage's task list.
		StageController.lastTasksInContract = new List<TaskAsset>(taskList);
		LoadingController.LoadScene(Level.sceneName);
	}

	public void OnCollectMoneyButtonClick () {
		ParcelsGuiWindow.CollectIncome(boughtParcelId);
		GameController.Save();
		collectButton.SetActive(false);
	}
}
