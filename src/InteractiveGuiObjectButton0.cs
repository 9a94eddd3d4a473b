/*
 * A button that, after the base click feedback, passes its click to the OnButton0 to OnButton5
 * method of PlayerController.currentVehicle chosen by buttonFunction.
 */
using UnityEngine;

public class InteractiveGuiObjectButton0 : InteractiveGuiObject {
	public enum ButtonFunctions {Button0, Button1, Button2, Button3, Button4, Button5}
	public ButtonFunctions buttonFunction;
	
	public override void OnMouseClick () {
		base.OnMouseClick ();
		// The checks are independent, but each enum value matches only one of them.
		if( buttonFunction == ButtonFunctions.Button0 )
			PlayerController.currentVehicle.OnButton0();
		if( buttonFunction == ButtonFunctions.Button1 )
			PlayerController.currentVehicle.OnButton1();
		if( buttonFunction == ButtonFunctions.Button2 )
			PlayerController.currentVehicle.OnButton2();
		if( buttonFunction == ButtonFunctions.Button3 )
			PlayerController.currentVehicle.OnButton3();
		if( buttonFunction == ButtonFunctions.Button4 )
			PlayerController.currentVehicle.OnButton4();
		if( buttonFunction == ButtonFunctions.Button5 )
			PlayerController.currentVehicle.OnButton5();

	}
}
