/*
 * Message button whose target is set at Start to the scene's LobbyController GameObject; a click
 * behaves like the base click.
 */
using UnityEngine;

public class InteractiveGuiObjectUnlockUpgradeButton : InteractiveGuiObjectMessage
{
	

	void Start() {
		target = FindObjectOfType<LobbyController>().gameObject;
	}
	
	public override void  OnMouseClick()
	{
		base.OnMouseClick();
	}
}
