/*
 * Shows a contract's tasks and starts the contract. The start button checks that each task's
 * required vehicle is available, and otherwise reveals the missing-requirement text. When all
 * checks pass, it copies the task list and the template's bonus modifiers into static state and
 * loads the template's scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskContainer : MonoBehaviour {

	public ConcractTemplateAsset contractTemplate;
	public TextMesh taskName;
	public List<TaskAsset> taskList = new List<TaskAsset>();
	public TextMesh rewardText;
	public TextMesh requiredVehiclesText;
	public TextMesh missingReqTextMesh;
	public MeshFilter[] vehicleIcons;
	public TextMesh taskPlaceText;
	public SoLocalizationText citySoText;
	public SoLocalizationText countrySoText;
	public SoLocalizationText suburbsSoText;
	public SpriteRenderer contractPhoto;
	public Sprite cityPhotoSprite;
	public Sprite suburbPhotoSprite;

	private void Start () {
		// Kept hidden until a start attempt meets an unavailable vehicle.
		missingReqTextMesh.gameObject.SetActive(false);
	}

	public void OnStartContractButtonClick () {
		foreach (TaskAsset task in taskList) {
			if (!task.requiredVehicle.isAvailable) {
				missingReqTextMesh.gameObject.SetActive(true);
				return;
			}
		}
		StageController.currentParcel = null;
		StageController.lastTasksInContract = new List<TaskAsset>(taskList);
		GameController.bonusTaskCashMultiply = contractTemplate.bonusModifier;
		GameController.bonusTaskExpMultiply = contractTemplate.bonusExpModifier;
		LoadingController.LoadScene(contractTemplate.sceneName);
	}
}
