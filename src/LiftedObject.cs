/*
 * Task object that counts as placed when it rests within the construction marker's positionDelta.
 * DisableObject turns off all colliders, shows the marker and clears isPlaced. EnableObject turns
 * the colliders on, hides the marker and, when the object is close enough, optionally snaps to the
 * marker's pose and sets isPlaced. Each change of placement refreshes objectives progress. Without
 * a marker, only the colliders change.
 */
using UnityEngine;

public class LiftedObject : TaskObject {

	public ConstructionMarker constructionMarker;
	public bool isPlaced = false;
	public float negativeSpeedModifier = 1;
	public bool correctPlaced = true;

	/// <summary>
	/// Sets the placed state directly, without any distance check.
	/// </summary>
	public void LoadPlaced () {
		isPlaced = true;
		ObjectivesController.instance.UpdateObjectivesProgress();
	}
	
	public void DisableObject() {
		Collider[] colliders = GetComponents<Collider>();
		
		foreach (Collider temp in colliders) {
			temp.enabled = false;
		}
		if (constructionMarker != null) {
			constructionMarker.ShowVisuals();
			isPlaced = false;
			ObjectivesController.instance.UpdateObjectivesProgress();
		}
		
	}
	
	public void EnableObject() {
		
		Collider[] colliders = GetComponents<Collider>();
		
		foreach (Collider temp in colliders) {
			temp.enabled = true;
		}
		if (constructionMarker != null) {
			constructionMarker.HideVisuals();
			// The distance is measured between world positions; outside positionDelta, isPlaced
			// keeps its current value.
			if (Mathf.Abs((transform.position - constructionMarker.transform.position).magnitude) < constructionMarker.positionDelta) {
				if (correctPlaced) {
					// Snapping happens only when correctPlaced is true; isPlaced is set either
					// way.
					transform.position = constructionMarker.transform.position;
					transform.rotation = constructionMarker.transform.rotation;
				}
				isPlaced = true;
				ObjectivesController.instance.UpdateObjectivesProgress();
			}
		}
	}
}
