/*
 * Message button aimed at the LobbyController that records which vehicle it belongs to before
 * sending its message.
 */
using UnityEngine;

public class InteractiveGuiObjectUpgradeButton : InteractiveGuiObjectMessage
{
	

	void Start() {
		target = FindObjectOfType<LobbyController>().gameObject;
	}
	
	public override void  OnMouseClick()
	{
		// The VehicleContainer two parents up supplies the asset; it is stored first so the
		// receiving handler can read it.
		LobbyController.currentVehicleAsset = transform.parent.parent.GetComponent<VehicleContainer>().vehicleAsset;
		base.OnMouseClick();
	}
}
