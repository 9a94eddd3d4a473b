/*
 * When clicked, runs the base click and then sends message to target, passing parameter only when
 * it is not empty.
 */
using UnityEngine;

public class InteractiveGuiObjectMessage : InteractiveGuiObject
{
	
	public string message;
	
	public GameObject target;
	
	public string parameter = string.Empty;

	public override void  OnMouseClick()
	{
		base.OnMouseClick();
		if (parameter != string.Empty) {
			target.SendMessage(message,parameter);
		}
		else
		{
			target.SendMessage(message);
		}
	}
}
