/*
 * Builds the swipeable list of contract cards each time the window opens. Contract templates are
 * shuffled in an order seeded by the current day, so every visit on the same day gives the same
 * order. The shuffled list is then filtered into up to three contracts playable now and one coming
 * soon. A cash or experience bonus is given to playable contracts whenever its cooldown has
 * passed. Each chosen contract becomes a TaskContainer card showing tasks, rewards, required
 * vehicles and parts, and a location. OnDeactivateFast destroys the cards and resets the layout
 * offset for the next opening.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskGuiWindow : GuiWindow {

	public TaskContainer taskPrefab;
	public GameObject objectiveSpot;
	public List<TaskContainer> tempTaskList;
	
	private int lastAddedPosition = 0;
	
	public SoLocalizationText rewardText;
	public SoLocalizationText missingReq;
	public InteractiveGuiObjectSwipe interactiveGuiObjectSwipe;
	
	/// <summary>
	/// Tasks whose vehicle or part needs a level at or above the player's level plus this margin
	/// hide the whole contract.
	/// </summary>
	private int contractLvlMargin = 5;
	
	List<ConcractTemplateAsset> randomList;
	List<ConcractTemplateAsset> availableContracts;
	
	
	/// <summary>
	/// The bonus becomes available again once the current time is later than the saved bonus time
	/// that SummaryGuiWindow sets 30 minutes ahead.
	/// </summary>
	public static bool IsBonusContractAvailable(){
		if(GameController.GetTimeNow() > GameController.StringToDate(GameController.GetBonusContractTime()))
		{
			return true;
		}
		return false;
	}
	
	public static bool IsBonusExpAvailable(){
		if(GameController.GetTimeNow() > GameController.StringToDate(GameController.GetBonusExpTime()))
		{
			return true;
		}
		return false;
	}
	
	#region from GuiWindow
	public void GenerateConcractsList(){
		availableContracts = new List<ConcractTemplateAsset>();
		
		// Seeding with the day makes the shuffle, and any later Random calls, repeat on the same
		// day.
		Random.seed = GameController.day;
		randomList = new List<ConcractTemplateAsset>();
		foreach(ConcractTemplateAsset ct in GameController.GetConcractTemplateList()){
			// Inserting each template at a random position from 0 to Count gives a random order.
			randomList.Insert(Random.Range(0,randomList.Count+1),ct);
		}
		
		int normalContractLimit = 0;
		int bonusContractLimit = 0;
		
		bool bonusPriceApplied = false;
		bool bonusExpApplied = false;
		foreach(ConcractTemplateAsset ct in randomList){
			// Modifiers are reset on every template first, because they are stored on shared
			// assets and carry over between openings.
			ct.bonusModifier = 1;
			ct.bonusExpModifier = 1;
			bool allTasksTurnedOn = true;
			bool allVehiclesAvailable = true;
			foreach(ConcractTemplateAsset.AvailableTask t in ct.availableTasks){
				// Once any task's vehicle or part is missing, allVehiclesAvailable stays false for
				// the rest of that contract.
				if(allTasksTurnedOn){
					if(allVehiclesAvailable && t.taskAsset.requiredVehicle.requiredCCLevel <= GameController.level && t.taskAsset.requiredVehicle.isPurchased){
						if(t.taskAsset.requiredVehiclePart == null || (t.taskAsset.requiredVehiclePart.requiredCCLevel <= GameController.level && t.taskAsset.requiredVehiclePart.isPurchased)){
							allVehiclesAvailable = true;
						}else{
							allVehiclesAvailable = false;
						}
					}else{
						allVehiclesAvailable = false;
					}
				}
				
				// Too far above the player's level means the contract is not offered at all, not
				// even as a future contract.
				if(t.taskAsset.requiredVehicle.requiredCCLevel >= GameController.level+contractLvlMargin){
					allTasksTurnedOn = false;
					allVehiclesAvailable = false;
					break;
				}
				
				if(t.taskAsset.requiredVehiclePart != null){
					if(t.taskAsset.requiredVehiclePart.requiredCCLevel >= GameController.level+contractLvlMargin){
						allTasksTurnedOn = false;
						allVehiclesAvailable = false;
						break;
					}
				}
			}
			
			//aviable contracts for now
			if(allTasksTurnedOn && normalContractLimit < 3 && allVehiclesAvailable){
				normalContractLimit++;
				availableContracts.Add(ct);
				// Double cash goes to the first playable contract when available; the double
				// experience bonus then goes to the next one, so one card never gets both.
				if(IsBonusContractAvailable() && !bonusPriceApplied){
					bonusPriceApplied = true;
					ct.bonusModifier = 2;
				}else if(IsBonusExpAvailable() && !bonusExpApplied){
					bonusExpApplied = true;
					ct.bonusExpModifier = 2;
				}
			}else if(allTasksTurnedOn && bonusContractLimit < 1 && !allVehiclesAvailable){
				//contracts for future
				bonusContractLimit++;
				availableContracts.Add(ct);
			}
		}
		
		foreach(ConcractTemplateAsset ct in availableContracts){
			int reward = 0;
			int exp = 0;
			
			List<VehicleAsset> vehicleList = new List<VehicleAsset>();
			List<PartUpgradeAsset> partUpgradeList = new List<PartUpgradeAsset>();
			
			// Cards are spaced 7 units apart along x, starting at objectiveSpot.
			TaskContainer spawnedCont = (TaskContainer)Instantiate(taskPrefab,objectiveSpot.transform.position+new Vector3(lastAddedPosition,0,0) ,objectiveSpot.transform.rotation);
            tempTaskList.Add(spawnedCont);
            spawnedCont.transform.parent = objectiveSpot.transform;
			spawnedCont.contractTemplate = ct;
			
			
			foreach(ConcractTemplateAsset.AvailableTask a in ct.availableTasks){
				if(a.taskAsset.isListed){
					spawnedCont.taskName.text += "- " + a.taskAsset.description.Text + "\n";
				}
				spawnedCont.taskList.Add(a.taskAsset);
				if(!vehicleList.Contains(a.taskAsset.requiredVehicle)){
					vehicleList.Add(a.taskAsset.requiredVehicle);
				}
				// A task with no required part adds null to this list once.
				if(!partUpgradeList.Contains(a.taskAsset.requiredVehiclePart)){
					partUpgradeList.Add(a.taskAsset.requiredVehiclePart);
				}
				spawnedCont.missingReqTextMesh.text = missingReq.Text;
				reward += a.taskAsset.reward;
				exp += a.taskAsset.exp;
			}
			
			spawnedCont.rewardText.text = "<quad material=1 size=28 x=0 y=0 width=1 height=1/> " + (reward * ct.bonusModifier) + "    " + (exp * ct.bonusExpModifier) + " EXP";
			
			lastAddedPosition += 7;
			
			int counter = 0;
			foreach(VehicleAsset va in vehicleList){
				if(!va.isAvailable)spawnedCont.requiredVehiclesText.text += "<color=red>";
				spawnedCont.requiredVehiclesText.text += "- " + va.vehicleName.Text;
				
				if(!va.isAvailable)spawnedCont.requiredVehiclesText.text += "</color>";
				spawnedCont.vehicleIcons[counter].mesh = va.vehicleIconMesh;
				counter ++;
				PartUpgradeAsset requiredPartInSpecifiedVehicle = null;
				// If a vehicle has several upgrades the contract needs, only the last one in
				// upgradeList is shown.
				foreach(PartUpgradeAsset pua in va.upgradeList){
					if(partUpgradeList.Contains(pua)){
						requiredPartInSpecifiedVehicle = pua;
					}
				}
				
				if(requiredPartInSpecifiedVehicle != null){
					// Missing vehicles and parts are wrapped in red rich-text color tags.
					if(!requiredPartInSpecifiedVehicle.isPurchased)spawnedCont.requiredVehiclesText.text += "<color=red>";
					spawnedCont.requiredVehiclesText.text += " [" + requiredPartInSpecifiedVehicle.partName.Text + "]";
					if(!requiredPartInSpecifiedVehicle.isPurchased)spawnedCont.requiredVehiclesText.text += "</color>";
				}
				spawnedCont.requiredVehiclesText.text += "\n";
			}
			
			// Maps the three scene names to a location label and photo; any other name keeps the
			// prefab defaults.
			if(ct.sceneName == "simulation"){
				spawnedCont.taskPlaceText.text = spawnedCont.citySoText.Text;
				spawnedCont.contractPhoto.sprite = spawnedCont.cityPhotoSprite;
			}
			if(ct.sceneName == "simulation small"){
				spawnedCont.taskPlaceText.text = spawnedCont.countrySoText.Text;
				spawnedCont.contractPhoto.sprite = spawnedCont.suburbPhotoSprite;
			}
			if(ct.sceneName == "simulation city"){
				spawnedCont.taskPlaceText.text = spawnedCont.suburbsSoText.Text;
				spawnedCont.contractPhoto.sprite = spawnedCont.suburbPhotoSprite;
			}
		}
	}
	
	public override void OnActivate()
	{
		base.OnActivate();
		TutorialGuiWindow.DisplayTutorial("ContractSelect");
		 GenerateConcractsList();
		 // Lets the swipe scroll left to the last card. Example: three cards leave
		 // lastAddedPosition at 21, so xMin is -15.
		 interactiveGuiObjectSwipe.xMin = -lastAddedPosition + 6;
	}
	
	public override void OnDeactivateFast ()
	{
		base.OnDeactivateFast ();
		foreach(TaskContainer go in tempTaskList){
			Destroy(go.gameObject);
		}
		
		tempTaskList.Clear();
		// Resetting the offset makes the next GenerateConcractsList start placing cards at
		// objectiveSpot again.
		lastAddedPosition = 0;
	}
	#endregion
}
