/*
 * A drop target that adds each dropped amount to fullness, with no upper limit.
 */
using UnityEngine;

public class ExcavatorDropSpot : MonoBehaviour {

	public float fullness = 0;

	public void OnDrop (float amount) {
		fullness += amount;
	}
}
