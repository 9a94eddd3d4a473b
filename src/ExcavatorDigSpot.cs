/*
 * A dig task. Each dig lowers fullness and recounts the objectives, and the task counts as done at
 * zero or below.
 */
using UnityEngine;

public class ExcavatorDigSpot : TaskObject {

	public float fullness = 1.0f;

	public void OnDig (float amount) {
		fullness -= amount;
		ObjectivesController.instance.UpdateObjectivesProgress();
	}
}
