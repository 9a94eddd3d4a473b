/*
 * Runs once when the scene starts and moves a city project through its stages, using values saved
 * in GameController. If no project is active and the reroll day has come, it picks one. If the
 * active project's deadline has passed, it drops the project. If StageController reports that the
 * project's parcel type was just finished, it pays the parcel's cash and experience award. The
 * finished-parcel marker is then cleared and all three values are saved for the next load.
 * ProjectDone ends the current project and sets the next pick for five days later.
 */
using UnityEngine;

public class CityProjectsController : MonoBehaviour {

	public int nextProjectRandomizeDay = 0;
	public int projectDeadlineDay = 0;
	/// <summary>
	/// -1 means no active project; values of 0 or more are indexes into
	/// GameController.GetParcelList().
	/// </summary>
	public int projectParcelType = -1;
	void Start () {
		
		nextProjectRandomizeDay = GameController.GetProjectNextRandomizeDay();
		projectDeadlineDay = GameController.GetProjectDeadlineDay();
		projectParcelType = GameController.GetProjectParcelType();
		
		
		if(projectParcelType == -1 && nextProjectRandomizeDay <= GameController.day){
			// Ends as the id of the last listed parcel that has at least one level and whose task
			// vehicles are all owned. The roll below picks uniformly from 0 up to that id,
			// inclusive.
			int maxRandomValue = -1;
			foreach(ParcelAsset pa in GameController.GetParcelList()){
				
				bool isVehiclePurchased = true;
				// One task whose vehicle is neither bought nor owned from the start rules out the
				// whole parcel.
				foreach(ParcelAsset.PracelProgressLevel ppl in pa.parcelProgressLevel){
					foreach(ParcelAsset.PracelProgressLevel.AvailableTask at in ppl.availableTasks){
						
						//bought vehicle lists
						if(at.taskAsset.requiredVehicle.isPurchased || at.taskAsset.requiredVehicle.isPurchasedAtStart){
							//if bought do nothing
						}else{
							isVehiclePurchased = false;
						}
					}
				}
				
				if(isVehiclePurchased && pa.parcelProgressLevel.Count > 0){
					maxRandomValue = pa.id;
				}
			}
			
			// If no parcel qualifies, maxRandomValue stays -1 and Random.Range(0,0) returns 0.
			// Example: on day 20 the deadline becomes 30 and the next reroll day becomes 35.
			projectParcelType = Random.Range(0,maxRandomValue+1);
			projectDeadlineDay = GameController.day + 10;
			nextProjectRandomizeDay = projectDeadlineDay + 5;
			
		}else if(projectParcelType >= 0 && projectDeadlineDay < GameController.day){
			projectParcelType = -1;
		}else if(projectParcelType >= 0 && projectDeadlineDay >= GameController.day && StageController.finishedParcelType == projectParcelType ){
			
			// Uses projectParcelType as a list index, so it relies on parcel ids matching their
			// positions in the list.
			GameController.cash += GameController.GetParcelList()[projectParcelType].parcelCashAward;
			GameController.AddExperience(GameController.GetParcelList()[projectParcelType].parcelExperienceAward);
			GameController.Save();
			ProjectDone();
		}
		// Cleared on every load so one parcel completion is counted only once.
		StageController.finishedParcelType = -1;
		GameController.SaveProjectNextRandomizeDay(nextProjectRandomizeDay);
		GameController.SaveProjectDeadlineDay(projectDeadlineDay);
		GameController.SaveProjectParcelType(projectParcelType);
		
	}
	
	public void ProjectDone(){
		// Leaves projectDeadlineDay unchanged; with the parcel type at -1, Start does not read
		// that value again until a new project is picked.
		nextProjectRandomizeDay = GameController.day + 5;
		projectParcelType = -1;
		GameController.SaveProjectNextRandomizeDay(nextProjectRandomizeDay);
		GameController.SaveProjectDeadlineDay(projectDeadlineDay);
		GameController.SaveProjectParcelType(projectParcelType);
	}
}
