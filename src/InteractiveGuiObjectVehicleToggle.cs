/*
 * Button that switches the player to the next vehicle and plays the Animation on every toggle
 * under the vehicle GUI spot. Once the scene has fewer than two vehicles, LateUpdate hides and
 * deactivates it. isEnabled makes that happen only once and blocks later clicks.
 */
using UnityEngine;

public class InteractiveGuiObjectVehicleToggle : InteractiveGuiObject
{
	
	
	bool isEnabled = true;
	
	void LateUpdate()
	{	
		if (PlayerController.playerController.vehiclesOnScene.Length < 2 && isEnabled) {
			
			GetComponent<MeshRenderer>().enabled = false;
			
			GetComponentInChildren<MeshRenderer>().enabled = false;
			
			isEnabled = false;
			
			gameObject.SetActive(false);
			
		} 
	}
	
	
	public override void  OnMouseClick()
	{
		if (isEnabled) {
			base.OnMouseClick();
			
			PlayerController.playerController.NextVehicle();
			
			// All toggles under vehicleGuiSpot animate, not just this one, and toggles without an
			// Animation are skipped.
			InteractiveGuiObjectVehicleToggle[] vehicleToggles = GuiController.guiController.vehicleGuiSpot.GetComponentsInChildren<InteractiveGuiObjectVehicleToggle>();
			
			foreach (InteractiveGuiObjectVehicleToggle temp in vehicleToggles) {
				if (temp.GetComponent<Animation>() != null) {
					temp.GetComponent<Animation>().Play();
				}
			}
		}
	}
}
