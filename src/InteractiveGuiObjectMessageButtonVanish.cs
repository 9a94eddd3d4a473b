/*
 * Sends the inherited message, then deactivates its own GameObject whether or not a parameter is
 * set.
 */
using UnityEngine;

public class InteractiveGuiObjectMessageButtonVanish : InteractiveGuiObjectMessage
{

	public override void  OnMouseClick()
	{
		base.OnMouseClick();
		if (parameter != string.Empty) {
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
