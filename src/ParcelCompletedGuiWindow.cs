using UnityEngine;

public class ParcelCompletedGuiWindow : GuiWindow {

	public void OnCloseButtonClick () {
		OnDeactivateFast();
	}
}
