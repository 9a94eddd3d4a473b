/*
 * Turns its visuals object on or off; positionDelta is only stored here.
 */
using UnityEngine;

public class ConstructionMarker : MonoBehaviour {

	public GameObject visuals;
	public float positionDelta = 1.0f;

	public void ShowVisuals () {
		visuals.SetActive(true);
	}

	public void HideVisuals () {
		visuals.SetActive(false);
	}
}
