/*
 * Sells one part upgrade for cash or CC. A buy button checks the balance and then asks the
 * ConfirmGuiWindow found at Start to confirm, passing this object and the name of the method to
 * run on yes. Without enough funds, the deny window or the get-coins window opens instead. The yes
 * method deducts the price, marks the upgrade purchased, saves the game and refreshes the upgrade
 * list.
 */
using UnityEngine;

public class UpgradeContainer : MonoBehaviour {

	public PartUpgradeAsset upgradeAsset;
	public TextMesh upgradeName;
	public TextMesh upgradeDescription;
	public TextMesh priceTextMesh;
	public TextMesh priceCCTextMesh;
	public TextMesh purchasedText;
	public MeshFilter upgradeImage;
	public TextMesh lowCLLText;
	public GameObject notAvailable;
	public GameObject buyButton;
	public GameObject buyCCButton;
	public SoLocalizationText confirmText;

	private ConfirmGuiWindow confirmGuiWindow;
	private DenyGuiWindow denyGuiWindow;
	private GetCoinsGuiWindow getCoinsGuiWindow;

	private void Start () {
		confirmGuiWindow = FindObjectOfType<ConfirmGuiWindow>();
		denyGuiWindow = FindObjectOfType<DenyGuiWindow>();
		getCoinsGuiWindow = FindObjectOfType<GetCoinsGuiWindow>();
	}

	private string ConfirmMessage (string price) {
		// Both placeholders are replaced; price comes in already formatted, so a CC price of 5
		// arrives as "CC5".
		return confirmText.Text.Replace("[item]", upgradeAsset.partName.Text).Replace("[price]", price);
	}

	public void OnBuyUpgradeButtonClick () {
		if (GameController.cash >= upgradeAsset.price) {
			confirmGuiWindow.ShowConfirm(gameObject, ConfirmMessage("" + upgradeAsset.price), "OnConfrimYesButtonClick");
		} else {
			denyGuiWindow.OnDeny();
		}
	}

	public void OnBuyCCUpgradeButtonClick () {
		if (GameController.cc >= upgradeAsset.CCprice) {
			confirmGuiWindow.ShowConfirm(gameObject, ConfirmMessage("CC" + upgradeAsset.CCprice), "OnConfrimYesCCButtonClick");
		} else {
			getCoinsGuiWindow.OnActivate();
		}
	}

	public void OnConfrimYesButtonClick () {
		GameController.cash -= upgradeAsset.price;
		Purchased();
	}

	public void OnConfrimYesCCButtonClick () {
		GameController.cc -= upgradeAsset.CCprice;
		Purchased();
	}

	private void Purchased () {
		upgradeAsset.isPurchased = true;
		GameController.Save();
		FindObjectOfType<UpgradeGuiWindow>().RefreshUpgradeList();
	}
}
