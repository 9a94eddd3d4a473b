/*
 * Drives one vehicle's shop panel. Start finds the confirm, get-coins and deny windows in the
 * scene, fills the [item] and [price] placeholders of the localized confirm texts, and shows the
 * prices and icon. Update then sets button and label visibility every frame from the asset's
 * purchase, durability and repair state. Purchases and instant repairs take two steps: a click
 * checks the balance and asks the confirm window to call back a method on this object by name, and
 * that callback pays, updates the asset and saves. A timed repair instead records start and end
 * times from GameController.GetTimeNow.
 */
using UnityEngine;
public class VehicleContainer : MonoBehaviour
{
	public TextMesh vehicleName;
	public TextMesh lowCLLText;
	public VehicleAsset vehicleAsset;
	public GameObject showUpdateButton;
	public ConfirmGuiWindow confirmGuiWindow;
	public GetCoinsGuiWindow getCoinsGuiWindow;
	public DenyGuiWindow denyGuiWindow;
	public GameObject upgradeButton;
	public GameObject buyButton;
	public GameObject buyForCCButton;
	public MeshFilter vehicleIcon;
	public GameObject repairButton;
	public GameObject replaceButton;
	public GameObject repairBarProgress;
	public TextMesh repairTimeLeftText;
	public TextMesh repairText;
	public TextMesh replaceText;
	public TextMesh freeText;
	public TextMesh ccText;
	public AudioClip purchaseSound;
	public TextMesh price;
	public TextMesh priceCC;
	public SoLocalizationText confirmText;
	public SoLocalizationText confirmRepairText;
	public SoLocalizationText repairLocalisedText;
	public SoLocalizationText replaceLocalisedText;
	public SoLocalizationText instantLocalisedText;
	public SoLocalizationText minutesLocalisedText;
	public SoLocalizationText secondsLocalisedText;
	public SoLocalizationText repairsCompleteLocalisedText;
	public string prepareMessage;
	public string prepareMessageCC;
	public string prepareMessageCCRepair;
	public SpriteRenderer vehicleImage;
	public GameObject particleSpawnPoint;
	public bool isBuingForCC = false;

	private bool loading = true;

	private void Start () {
		// These lookups replace any windows set in the inspector and give null if the scene has
		// none.
		getCoinsGuiWindow = FindObjectOfType( typeof(GetCoinsGuiWindow)) as GetCoinsGuiWindow;
		confirmGuiWindow = FindObjectOfType( typeof(ConfirmGuiWindow)) as ConfirmGuiWindow;
		denyGuiWindow=FindObjectOfType( typeof(DenyGuiWindow))as DenyGuiWindow;	
		prepareMessage = confirmText.Text;
		prepareMessage = prepareMessage.Replace("[item]", vehicleAsset.vehicleName.Text);
		// The cash price goes in bare while CC prices get a CC prefix, e.g. a CCprice of 50 yields
		// CC50.
		prepareMessage = prepareMessage.Replace("[price]", "" + vehicleAsset.price);

		prepareMessageCC = confirmText.Text;
		prepareMessageCC = prepareMessageCC.Replace("[item]", vehicleAsset.vehicleName.Text);
		prepareMessageCC = prepareMessageCC.Replace("[price]", "CC" + vehicleAsset.CCprice);

		prepareMessageCCRepair = confirmRepairText.Text;
		prepareMessageCCRepair = prepareMessageCCRepair.Replace("[price]", "CC" + vehicleAsset.CCrepairCost);

		priceCC.text = "" + vehicleAsset.CCprice;
		price.text = "" + vehicleAsset.price;
		vehicleIcon.mesh = vehicleAsset.vehicleIconMesh;

		DurabilityGuiWindow durabilityWindow = GetComponentInChildren<DurabilityGuiWindow>();
		// A DurabilityGuiWindow must exist among the children.
		durabilityWindow.currentVehicle = vehicleAsset;
	}

	private void Update () {
		if (loading) {
			// Runs only on the first frame, to set the local height to 0.
			loading = false;
			transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
		}

		if (!vehicleAsset.isPurchased) {
			upgradeButton.SetActive(false);
			price.gameObject.SetActive(true);
		}

		if (vehicleAsset.isPurchased) {
			buyButton.SetActive(false);
			lowCLLText.gameObject.SetActive(false);
			upgradeButton.SetActive(true);
			buyForCCButton.SetActive(false);
			price.gameObject.SetActive(false);
			// Repair mode covers both a worn vehicle (durability under damageEdgeValue) and one
			// whose repair timer is still running.
			if (vehicleAsset.vehicleDurability.durability < VehicleAsset.damageEdgeValue || vehicleAsset.vehicleDurability.repairSecondsLeft > 0f) {
				TutorialGuiWindow.DisplayTutorial("RepairLobby");
				// Repair mod
				replaceButton.SetActive(true);
				replaceText.text = replaceLocalisedText.Text;
				if (vehicleAsset.vehicleDurability.repairSecondsLeft > 0f) {
					repairButton.SetActive(false);
					// Whole seconds are split into minutes and seconds without padding, so 125.7 s
					// shows as "2 : 5 ".
					repairTimeLeftText.text = Mathf.RoundToInt((int)vehicleAsset.vehicleDurability.repairSecondsLeft / 60) + " : " + (int)vehicleAsset.vehicleDurability.repairSecondsLeft % 60 + " ";
					// The fill grows from 0 to 1 as the repair runs; 75 of 300 seconds left gives
					// 0.75.
					repairBarProgress.transform.localScale = new Vector3(1f-vehicleAsset.vehicleDurability.repairSecondsLeft/vehicleAsset.vehicleDurability.repairStartSeconds, 1, 1);
				} else {
					repairButton.SetActive(true);
					repairTimeLeftText.text = "";
					// Rounded up, so any nonzero repair shows at least 1 minute; 90 s shows as 2
					// minutes.
					int repairMinutes = Mathf.CeilToInt(GetRepairSeconds() / 60f);
					repairText.text = repairLocalisedText.Text + "\n(" + repairMinutes + " " + minutesLocalisedText.Text + ")";
					repairBarProgress.transform.localScale = new Vector3(0f, 1, 1);
				}
			} else {
				repairTimeLeftText.text = repairsCompleteLocalisedText.Text;
				repairBarProgress.transform.localScale = new Vector3(1, 1, 1);
				replaceButton.SetActive(false);
				repairButton.SetActive(false);
			}
		}
	}

	private void OnRepair () {
		// Durability is restored at once while the end time is set to now plus the repair length,
		// so the wait is tracked by time rather than by durability.
		vehicleAsset.vehicleDurability.repairEndTime = GameController.GetTimeNow();
		vehicleAsset.vehicleDurability.repairEndTime = vehicleAsset.vehicleDurability.repairEndTime.AddSeconds(GetRepairSeconds());
		vehicleAsset.vehicleDurability.durability = VehicleAsset.maxRepair;
		vehicleAsset.vehicleDurability.repairStartTime = GameController.GetTimeNow();
		GameController.Save();
	}

	private void OnReplace () {
		if (GameController.cc >= vehicleAsset.CCrepairCost) {
			// The confirm window is given the name of the method to call on Yes, so that string
			// must match OnConfrimYesReplaceButtonClick exactly.
			confirmGuiWindow.ShowConfirm(gameObject, prepareMessageCCRepair, "OnConfrimYesReplaceButtonClick");
		} else {
		    getCoinsGuiWindow.OnActivate();
		}
	}
	
	void OpenShop() {
        getCoinsGuiWindow.OnActivate();
	}

	/// <returns>The repair seconds.</returns>
	private int GetRepairSeconds () {
		// Missing durability times 2 times damageTimeMultiplier, truncated to whole seconds; e.g.
		// 30 missing at a multiplier of 1.5 gives 90 seconds.
		return (int)((VehicleAsset.maxRepair-vehicleAsset.vehicleDurability.durability)*2f*vehicleAsset.damageTimeMultiplier);
	}

	public void OnBuyVehicleButtonClick () {
		if(GameController.cash >= vehicleAsset.price){
			confirmGuiWindow.ShowConfirm(gameObject, prepareMessage, "OnConfrimYesButtonClick");
			}else{
				denyGuiWindow.OnDeny();
		}
	}
	
public void OnBuyCCVehicleButtonClick () {
		if(GameController.cc >= vehicleAsset.CCprice){
			// Set before the dialog opens.
			isBuingForCC=true;
			confirmGuiWindow.ShowConfirm(gameObject, prepareMessageCC, "OnConfrimYesCCButtonClick");
		}else{
			getCoinsGuiWindow.OnActivate();
		}
	}
	

	public void OnConfrimYesButtonClick () {
		// Checked again at confirm time; with too little cash nothing is bought or deducted.
		if(GameController.cash >= vehicleAsset.price){
			GameController.cash -= vehicleAsset.price;
			vehicleAsset.isPurchased = true;
			GameController.SaveVehicleState(vehicleAsset.id);
			Instantiate(vehicleAsset.particleBuyEffect, particleSpawnPoint.transform.position, particleSpawnPoint.transform.rotation);
			AudioSourceController.PlaySound2D(purchaseSound);
		}
	}
	
	public void OnConfrimYesCCButtonClick () {
	
		// Same recheck against the CC balance before deducting.
		if(GameController.cc >= vehicleAsset.CCprice){
			GameController.cc -= vehicleAsset.CCprice;
			vehicleAsset.isPurchased = true;
			
			GameController.SaveVehicleState(vehicleAsset.id);
			Instantiate(vehicleAsset.particleBuyEffect, particleSpawnPoint.transform.position, particleSpawnPoint.transform.rotation);
			AudioSourceController.PlaySound2D(purchaseSound);
		}
	}

	public void OnConfrimYesReplaceButtonClick () {
		GameController.cc -= vehicleAsset.CCrepairCost;
		// The end time is set to now with no repair length added, unlike OnRepair, in exchange for
		// CCrepairCost.
		vehicleAsset.vehicleDurability.repairEndTime = GameController.GetTimeNow();
		vehicleAsset.vehicleDurability.durability = VehicleAsset.maxRepair;
		vehicleAsset.vehicleDurability.repairStartTime = GameController.GetTimeNow();
		GameController.Save();

	}
}
