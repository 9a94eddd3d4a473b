/*
 * Horizontal steering pad. OnMouseHold turns the hit x into inputValue, clamped to -1..1. Update
 * writes it to joyAxisX, moves the marker to hitX kept marginX inside the collider edges, then
 * zeroes both values. Steering therefore returns to centre on any frame without a hold.
 */
using UnityEngine;

public class InteractiveGuiObjectSteer : InteractiveGuiObject
{
	public GameObject marker;
	private float inputValue = 0.0f;
	private float hitX;
	private float marginX = 1f;
	

	public override void OnMouseHold (Vector3 hitPosition)
	{
		Vector3 vectPosition = hitPosition - gameObject.transform.position;
		
		
		hitX = vectPosition.x;
       
		// Divides by half of two thirds of the width. Example: width 6 gives (6 - 2) / 2 = 2, so a
		// hit 1 unit right gives 0.5, and full lock is reached 1 unit before the edge.
		inputValue = vectPosition.x / ((collider.bounds.size.x - collider.bounds.size.x / 3) / 2);
		
		inputValue = Mathf.Clamp(inputValue, -1, 1);
	}
	
	public override void OnMouseButtonUp ()
	{
	}

	void Update() {

		if (PlayerController.currentVehicle == null) {
			return;
		}
		PlayerController.currentVehicle.joyAxisX = inputValue;
		marker.transform.position = 
		new Vector3(Mathf.Clamp
		(
			hitX ,
			-collider.bounds.size.x / 2 + marginX ,
			collider.bounds.size.x / 2 - marginX
		) + 
			gameObject.transform.position.x, 
			marker.transform.position.y, 
			marker.transform.position.z
		);
		
		inputValue = 0.0f;
		hitX = 0.0f;
	}

	void LateUpdate() {

	}
}
