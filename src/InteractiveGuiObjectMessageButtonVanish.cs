using UnityEngine;

public class InteractiveGuiObjectMessageButtonVanish : InteractiveGuiObjectMessage
{

	public override void  OnMouseClick()
	{
		base.OnMouseClick();
		if (parameter != string.Empty) {
			target.SendMessage(message,parameter);
			gameObject.SetActive(false);
		}
		else
		{
			target.SendMessage(message);
			gameObject.SetActive(false);
		}
	}
}
