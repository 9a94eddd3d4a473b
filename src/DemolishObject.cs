/*
 * A task object worn down by damage. At zero strength it is destroyed and the objectives are
 * recounted.
 */
using UnityEngine;

public class DemolishObject : TaskObject {

	public float strength = 1000.0f;

	public void DamageObject (float damage) {
		strength -= damage;
		if (strength <= 0) {
			Destroy(gameObject);
			ObjectivesController.instance.UpdateObjectivesProgress();
		}
	}
}
