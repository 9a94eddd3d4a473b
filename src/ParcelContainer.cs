/*
 * One parcel on sale. When cash covers the price, buying asks for confirmation through the confirm
 * window; otherwise it shows the deny window. On yes, the parcel takes the first free saved slot.
 */
using UnityEngine;

public class ParcelContainer : MonoBehaviour {

	public ParcelAsset parcelAsset;
	public TextMesh parcelName;
	public TextMesh parcelPrice;
	public TextMesh parcelProfitPerTurn;
	public TextMesh requiredVehiclesText;
	public SoLocalizationText confirmText;

	private ConfirmGuiWindow confirmGuiWindow;
	private DenyGuiWindow denyGuiWindow;

	private void Start () {
		confirmGuiWindow = FindObjectOfType<ConfirmGuiWindow>();
		denyGuiWindow = FindObjectOfType<DenyGuiWindow>();
	}

	public void OnBuyParcelButtonClick () {
		if (GameController.cash >= parcelAsset.parcelPrice) {
			string message = confirmText.Text.Replace("[item]", parcelAsset.parcelName.Text).Replace("[price]", "" + parcelAsset.parcelPrice);
			confirmGuiWindow.ShowConfirm(gameObject, message, "OnConfrimYesButtonClick");
		} else {
			denyGuiWindow.OnDeny();
		}
	}

	public void OnConfrimYesButtonClick () {
		// Slots 0 to 99 are searched, and a slot is free while its progress is 0. The new parcel
		// starts at progress 1 with no materials paid. If all 100 slots are taken, nothing is
		// bought or charged.
		for (int i = 0; i < 100; i++) {
			if (GameController.GetParcelProgress(i) == 0) {
				GameController.cash -= parcelAsset.parcelPrice;
				GameController.SaveParcelType(i, parcelAsset.id);
				GameController.SaveParcelProgress(i, 1);
				GameController.SaveParcelMaterialProgress(i, 0);
				GameController.Save();
				return;
			}
		}
	}
}
