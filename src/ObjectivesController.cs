/*
 * Builds one objective row for each distinct task of the current contract and groups the scene's
 * task objects under it. It recounts the rows whenever a task object reports progress. When every
 * group is done while the stage is still running, it marks the stage finished, advances the day
 * and opens the summary window.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectivesController : MonoBehaviour {

	public class ObjectiveProgress {
		public ObjectiveContainer objectiveContainer;
		public TaskAsset groupType;
		public List<TaskObject> taskObjects = new List<TaskObject>();
	}

	public static ObjectivesController instance;
	public ObjectiveContainer objectivePrefab;
	public GameObject objectiveSpot;

	List<ObjectiveProgress> objectives = new List<ObjectiveProgress>();

	public static List<ObjectiveProgress> GetObjectivesProgress () {
		return instance.objectives;
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		// Task objects are gathered once, so demolished (destroyed) ones still count.
		TaskObject[] taskObjects = FindObjectsOfType<TaskObject>();
		foreach (TaskAsset task in StageController.lastTasksInContract) {
			// A task listed twice in the contract gets only one row.
			if (objectives.Exists(o => o.groupType == task)) {
				continue;
			}
			ObjectiveProgress objective = new ObjectiveProgress();
			objective.groupType = task;
			foreach (TaskObject taskObject in taskObjects) {
				if (taskObject.taskAsset == task) {
					objective.taskObjects.Add(taskObject);
				}
			}
			// Rows stack one unit down for each row already made, so the third row sits 2 units
			// below objectiveSpot.
			objective.objectiveContainer = Instantiate(objectivePrefab,
				objectiveSpot.transform.position + new Vector3(0, -objectives.Count, 0),
				objectiveSpot.transform.rotation) as ObjectiveContainer;
			objective.objectiveContainer.transform.parent = objectiveSpot.transform;
			objective.objectiveContainer.icon.mesh = task.requiredVehicle.vehicleIconMesh;
			objective.objectiveContainer.description.text = task.description.Text;
			objectives.Add(objective);
		}
		UpdateObjectivesProgress();
	}

	public void UpdateObjectivesProgress () {
		// An empty contract never finishes. A task with no matching objects counts as done (0/0).
		// The state check lets the finish happen only once.
		bool allDone = objectives.Count > 0;
		foreach (ObjectiveProgress objective in objectives) {
			int done = objective.taskObjects.FindAll(IsDone).Count;
			objective.objectiveContainer.counter.text = done + "/" + objective.taskObjects.Count;
			allDone &= done == objective.taskObjects.Count;
		}
		if (allDone && GameStatesController.state == GAME_STATE.NORMAL) {
			GameStatesController.state = GAME_STATE.FINISHED;
			GameController.day++;
			FindObjectOfType<SummaryGuiWindow>().OnActivate();
		}
	}

	/// <summary>
	/// Only lifted, dig and demolish objects can be done; any other TaskObject kind always counts
	/// as not done.
	/// </summary>
	static bool IsDone (TaskObject taskObject) {
		if (taskObject is LiftedObject) {
			return ((LiftedObject)taskObject).isPlaced;
		}
		if (taskObject is ExcavatorDigSpot) {
			return ((ExcavatorDigSpot)taskObject).fullness <= 0;
		}
		if (taskObject is DemolishObject) {
			return ((DemolishObject)taskObject).strength <= 0;
		}
		return false;
	}
}
