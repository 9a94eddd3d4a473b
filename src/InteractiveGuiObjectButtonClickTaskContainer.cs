/*
 * A clickable object that pauses through the scene's GuiController and skips the base colours,
 * sound and animation.
 */
using UnityEngine;

public class InteractiveGuiObjectButtonClickTaskContainer : InteractiveGuiObject {
	public GuiController guiController;

	// Use this for initialization
	void Start () {
		guiController = GameObject.FindObjectOfType<GuiController>();
	}

	public override void OnMouseClick ()
	{
		guiController.OnPause();
	}
}
