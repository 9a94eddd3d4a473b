/*
 * Builds a scrollable row of vehicle cards each time the window activates, one per entry in
 * GameController.GetVehicleList. Each card gets its name, image, repair cost and low-level text,
 * and the buttons it shows depend on purchase state and player level. The swipe minimum is then
 * set so the row can scroll to the last card. OnDeactivateFast destroys the cards and resets the
 * offset, so activation and deactivation have to alternate. Two activations in a row add a second
 * set of cards further along.
 */
using UnityEngine;
using System.Collections.Generic;

public class MachinesGuiWindow : GuiWindow
{
	public VehicleContainer machinePrefab;
	
	public GameObject objectiveSpot;
	
	public List<VehicleContainer> tempVehicleList;
	
	private int lastAddedPosition = 0;

	public SoLocalizationText lowCLL;

	public InteractiveGuiObjectSwipe interactiveGuiObjectSwipe;

	public override void  OnActivate()
	{
		base.OnActivate();
		
		foreach (VehicleAsset temp in GameController.GetVehicleList()) {
			// The nth card is placed 7n units along x from objectiveSpot.
			VehicleContainer newTemp = Instantiate(machinePrefab, objectiveSpot.transform.position + new Vector3(lastAddedPosition, 99, 0), objectiveSpot.transform.rotation) as VehicleContainer;
			
			tempVehicleList.Add(newTemp);

			newTemp.transform.parent = objectiveSpot.transform;
			
			newTemp.vehicleName.text = temp.vehicleName.Text;
			
			newTemp.vehicleAsset = temp;


			newTemp.vehicleImage.sprite = temp.vehicleImage;
			

			newTemp.lowCLLText.text = lowCLL.Text;
			// Substitutes the vehicle's required level into the [lvl] placeholder.
			newTemp.lowCLLText.text = newTemp.lowCLLText.text.Replace ("[lvl]", temp.requiredCCLevel.ToString());
			
			newTemp.ccText.text = string.Empty + temp.CCrepairCost;
			
			// There are three states. A purchased vehicle shows no buttons and no notice. An
			// affordable level shows both buttons. Too low a level shows only the CC button plus
			// the low-level notice.
			if (newTemp.vehicleAsset.isPurchased) {
				newTemp.buyButton.SetActive(false);			
				
				newTemp.buyForCCButton.SetActive(false);
				
				newTemp.lowCLLText.gameObject.SetActive(false);
				
				
			} else {
				if (newTemp.vehicleAsset.requiredCCLevel <= GameController.level) {
					newTemp.buyButton.SetActive(true);
					
					
					newTemp.buyForCCButton.SetActive(true);
					
					
					newTemp.lowCLLText.gameObject.SetActive(false);
				} else {
					newTemp.buyButton.SetActive(false);
					
					
					newTemp.buyForCCButton.SetActive(true);
					
					
					newTemp.lowCLLText.gameObject.SetActive(true);
				}
			}
			lastAddedPosition += 7;
		}

		// Example: three vehicles make lastAddedPosition 21, so xMin becomes -11.
		interactiveGuiObjectSwipe.xMin = - lastAddedPosition + 10;
	}
	
	public override void  OnDeactivateFast()
	{
		base.OnDeactivateFast();
		
		foreach (VehicleContainer temp in tempVehicleList) {
			Destroy(temp.gameObject);
		}

		tempVehicleList.Clear();

		lastAddedPosition = 0;
	}
}
