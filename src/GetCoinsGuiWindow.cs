/*
 * A shop window whose button handlers each pass a click straight to one ShopItemsSystem call:
 * buying one of four packs, buying a forklift, excavator or crane, or restoring completed
 * transactions. As a GuiWindow it is shown and hidden with the base fade, and OnActivate adds
 * nothing to it.
 */
using UnityEngine;

public class GetCoinsGuiWindow : GuiWindow {
	public GameObject restoreButton;

    public void OnPack1ButtonClick() {
        ShopItemsSystem.PurchasePack1();
    }

    public void OnPack2ButtonClick() {
        ShopItemsSystem.PurchasePack2();
    }

    public void OnPack3ButtonClick() {
        ShopItemsSystem.PurchasePack3();
    }

    public void OnPack4ButtonClick() {
        ShopItemsSystem.PurchasePack4();
    }

    public void OnForkliftButtonClick() {
        ShopItemsSystem.PurchaseForklift();
    }

    public void OnExcavatorButtonClick() {
        ShopItemsSystem.PurchaseExcavator();
    }

    public void OnCraneButtonClick() {
        ShopItemsSystem.PurchaseCrane();
    }

    public void OnRestoreIOSButton() {
		ShopItemsSystem.RestoreCompletedTransactions ();
    }

    public override void OnActivate() {
        base.OnActivate();
    }
}
