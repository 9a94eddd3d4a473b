/*
 * A yes/no window. On yes it closes fast and calls the stored method name on the stored target
 * through SendMessage.
 */
using UnityEngine;

public class ConfirmGuiWindow : GuiWindow {

	public TextMesh messageText;

	private GameObject target;
	private string method;

	public void ShowConfirm (GameObject target, string message, string method) {
		this.target = target;
		this.method = method;
		messageText.text = message;
		OnActivate();
	}

	public void OnYesButtonClick () {
		OnDeactivateFast();
		target.SendMessage(method);
	}
}
