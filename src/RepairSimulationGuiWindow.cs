/*
 * Keeps a static flag that is true while this window is activated, set after the base window's own
 * handling.
 */
using UnityEngine;

public class RepairSimulationGuiWindow : GuiWindow {

	public static bool isOnScreen = false;

	public override void OnActivate () {
		base.OnActivate();
		isOnScreen = true;
	}

	public override void OnDeactivate () {
		base.OnDeactivate();
		isOnScreen = false;
	}
}
