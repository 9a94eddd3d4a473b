/*
 * On click, after the base handling, opens the address in urlAndroid with the system URL handler.
 */
using UnityEngine;

public class InteractiveGuiObjectUrl : InteractiveGuiObject
{
	
	public string urlIos;
	
	public string urlAndroid;

	public override void  OnMouseClick()
	{
		base.OnMouseClick();
		Application.OpenURL(urlAndroid);
		
	}
}
