/*
 * A window that only opens, shown when a purchase costs more than the player's cash.
 */
using UnityEngine;

public class DenyGuiWindow : GuiWindow {

	public void OnDeny () {
		OnActivate();
	}
}
