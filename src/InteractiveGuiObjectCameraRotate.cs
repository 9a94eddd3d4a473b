/*
 * Turns horizontal drags on this GUI object into third-person camera rotation for the current
 * vehicle, and turns a short tap into a camera reset. OnMouseButtonDown stamps the press time.
 * OnMouseHold records the starting x on the first held call and then drives targetRotation.
 * OnMouseButtonUp either resets the camera or commits targetRotation into difference, so the next
 * drag starts from where this one ended.
 */
using UnityEngine;

public class InteractiveGuiObjectCameraRotate : InteractiveGuiObject
{
	
	private float startPosition;

	private bool isHolding;
	
	private Vector3 lastHitPosition;
	
	private float lastHoldingRotation = 0;
	
	private float tapStart = 0;



	public override void  OnMouseHold( Vector3 hitPosition )
	{
		
		// A zero hit position leaves the previous hit in place, so the drag continues from the
		// last real point.
		if (hitPosition != Vector3.zero) {
			lastHitPosition = hitPosition;
		}
		
		if (PlayerController.currentVehicle != null) {
			if (!isHolding) {
				startPosition = lastHitPosition.x;
				isHolding = true;
			} else {

				
				// Example: start x 2, hit x 3.5, stored difference 10 gives a target rotation of
				// 11.5.
				PlayerController.currentVehicle.thirdPersonCamera.targetRotation = lastHitPosition.x - startPosition + PlayerController.currentVehicle.thirdPersonCamera.difference;
			}
			
			lastHoldingRotation = lastHitPosition.x;
		}
	}
	
	public override void  OnMouseButtonUp()
	{
		if (PlayerController.currentVehicle != null) {
			isHolding = false;
			// A tap is a release within 0.3 s of the press whose last held x lies within 0.4 of
			// the starting x.
			if (Time.time < tapStart + 0.3f && Mathf.Abs(startPosition - lastHoldingRotation) < 0.4f) {
				PlayerController.currentVehicle.thirdPersonCamera.ResetRotation();
				startPosition = lastHitPosition.x;
			} else {
				PlayerController.currentVehicle.thirdPersonCamera.difference = PlayerController.currentVehicle.thirdPersonCamera.targetRotation;
			}
			
		}
	}
	
	public override void  OnMouseButtonDown()
	{
		if (PlayerController.currentVehicle != null) {
			tapStart = Time.time;
		}
	}
}
