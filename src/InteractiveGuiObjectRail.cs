/*
 * Vertical input that is non-zero only on frames when the object is held. OnMouseHold sets
 * inputValue and hitY from the hit height. Update writes inputValue to joyAxisY and moves the
 * marker, clamped in local space. LateUpdate zeroes both values, so input drops back to zero as
 * soon as holding stops.
 */
using UnityEngine;

public class InteractiveGuiObjectRail : InteractiveGuiObject
{
	public GameObject marker;
	private float inputValue = 0.0f;
	
	public float maxHeight = 1.55f;
	
	public float minHeight = -1.35f;
	
	private float hitY;
	

	
	public override void OnMouseHold (Vector3 hitPosition)
	{
		Vector3 vectPosition = hitPosition - gameObject.transform.position;
		hitY = vectPosition.y;
		// Example: collider height 4 and a hit 1 unit above the centre give 0.5. Hits at the
		// collider's top or bottom edge give ±1. No clamp is applied.
		inputValue = vectPosition.y / (collider.bounds.size.y / 2);
		
	}
	
	public override void OnMouseButtonUp ()
	{
	}

	void Update() {
		if (PlayerController.currentVehicle == null) {
			return;
		}
		PlayerController.currentVehicle.joyAxisY = inputValue;
		marker.transform.position = new Vector3(marker.transform.position.x, hitY + gameObject.transform.position.y, marker.transform.position.z);
	    
		if (marker.transform.localPosition.y >= maxHeight) {
			marker.transform.localPosition = new Vector3(marker.transform.localPosition.x, maxHeight, marker.transform.localPosition.z);
		}
		
		if (marker.transform.localPosition.y <= minHeight) {
			marker.transform.localPosition = new Vector3(marker.transform.localPosition.x, minHeight, marker.transform.localPosition.z);
		}
	}

	void LateUpdate() {
		inputValue = 0.0f;
		hitY = 0.0f;
	}
}
