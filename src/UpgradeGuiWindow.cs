/*
 * Lists the upgrades for the lobby's selected vehicle as purchasable cards laid out in a swipeable
 * row. Each card is set to one of these states: purchased, buyable with both currencies, buyable
 * only with the premium currency below the required level, or blocked by an unpurchased
 * prerequisite. RefreshUpgradeList rebuilds every card by destroying and respawning them, for
 * example after a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeGuiWindow : GuiWindow {

	public UpgradeContainer upgradePrefab;
	public GameObject objectiveSpot;
	public List<UpgradeContainer> tempUpgradeList;
	
	/// <summary>
	/// The x offset for the next card.
	/// </summary>
	private float lastAddedPosition = 2.85f;
	
	public SoLocalizationText lowCLL;
	public SoLocalizationText purchased;
	public InteractiveGuiObjectSwipe interactiveGuiObjectSwipe;
	
	#region from GuiWindow
	public override void OnActivate()
	{
		base.OnActivate();
		foreach(PartUpgradeAsset pua in LobbyController.currentVehicleAsset.upgradeList){
			UpgradeContainer spawnedUpgrade = (UpgradeContainer)Instantiate(upgradePrefab,objectiveSpot.transform.position + new Vector3(lastAddedPosition,0,0),objectiveSpot.transform.rotation);
            tempUpgradeList.Add(spawnedUpgrade);
            spawnedUpgrade.transform.parent = objectiveSpot.transform;
			spawnedUpgrade.upgradeName.text = pua.partName.Text;
			spawnedUpgrade.upgradeDescription.text = pua.description.Text;
			spawnedUpgrade.upgradeAsset = pua;
			
			spawnedUpgrade.priceTextMesh.text = string.Empty + pua.price;
			spawnedUpgrade.priceCCTextMesh.text = string.Empty + pua.CCprice;
			
			spawnedUpgrade.purchasedText.text = purchased.Text;
			spawnedUpgrade.upgradeImage.mesh = pua.upgradeImageMesh;
			spawnedUpgrade.lowCLLText.text = lowCLL.Text;
			// Fills the [lvl] placeholder in the localized text with the upgrade's required level.
			spawnedUpgrade.lowCLLText.text = spawnedUpgrade.lowCLLText.text.Replace("[lvl]",pua.requiredCCLevel.ToString());
			
			if(spawnedUpgrade.upgradeAsset.isPurchased){
				spawnedUpgrade.notAvailable.SetActive(false);
				spawnedUpgrade.buyButton.SetActive(false);
				spawnedUpgrade.buyCCButton.SetActive(false);
				spawnedUpgrade.lowCLLText.gameObject.SetActive(false);
			}else if(spawnedUpgrade.upgradeAsset.requiredCCLevel <= GameController.level){
				spawnedUpgrade.buyButton.SetActive(true);
				spawnedUpgrade.buyCCButton.SetActive(true);
				spawnedUpgrade.notAvailable.SetActive(false);
				spawnedUpgrade.lowCLLText.gameObject.SetActive(false);
			}else{
				spawnedUpgrade.buyButton.SetActive(false);
				spawnedUpgrade.buyCCButton.SetActive(true);
				spawnedUpgrade.lowCLLText.gameObject.SetActive(true);
			}
			
			// A missing prerequisite overrides the states above and hides both buy buttons.
			if(pua.preRequiredUpgrade != null && !pua.preRequiredUpgrade.isPurchased){
				spawnedUpgrade.notAvailable.SetActive(true);
				spawnedUpgrade.lowCLLText.gameObject.SetActive(false);
				spawnedUpgrade.buyButton.SetActive(false);
				spawnedUpgrade.buyCCButton.SetActive(false);
			}
			
			
			
			// Cards are spaced 5 units apart.
			lastAddedPosition += 5;
		}
		// Limits swiping so the last card can be scrolled into view.
		interactiveGuiObjectSwipe.xMin = -lastAddedPosition + 6;
	}
	
	public void RefreshUpgradeList(){
		// Deactivates first so old cards are destroyed and the offset is reset before new cards
		// are spawned.
		OnDeactivateFast();
		OnActivate();
	}
	
	public override void OnDeactivateFast ()
	{
		base.OnDeactivateFast ();
		foreach(UpgradeContainer go in tempUpgradeList){
			Destroy(go.gameObject);
		}
		
		tempUpgradeList.Clear();
		lastAddedPosition = 0f;
	}
	#endregion
}
