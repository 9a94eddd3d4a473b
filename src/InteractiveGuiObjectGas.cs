/*
 * Vertical throttle slider. While held, the hit height relative to the object's centre becomes
 * inputValue through valueChangeCurve, and the marker follows the hit, clamped between minHeight
 * and maxHeight in local space. Update writes inputValue to the current vehicle's joyAxisY every
 * frame. After release, a marker below -0.6 eases back up to -0.6 with zero input. A marker
 * released above -0.6 stays put and keeps its value.
 */
using UnityEngine;

public class InteractiveGuiObjectGas : InteractiveGuiObject
{
	public GameObject marker;
	public AnimationCurve valueChangeCurve;
	private float inputValue = 0.0f;
	
	public float maxHeight = 1.55f;
	
	public float minHeight = -1.35f;
	
	private float hitY;
	
	public float refMarker = 0.3f;
	
	private bool isHolding;
	
	
	
	private float tempY;
	
	public void ResetInputValue() {
	
		inputValue = 0;
		
		// Places the marker 1.18 world units below this object's origin.
		marker.transform.position = new Vector3(marker.transform.position.x, gameObject.transform.position.y - 1.18f, marker.transform.position.z);
	
	}
	
	public override void OnMouseHold (Vector3 hitPosition)
	{
		
		isHolding = true;

		Vector3 vectPosition = hitPosition - gameObject.transform.position;

		hitY = vectPosition.y;
		
		// Example: collider height 4 and a hit 1 unit above the centre give 1 / 2 = 0.5, and
		// adding 0.5 gives 1.0 before the curve. The centre maps to 0.5.
		inputValue = vectPosition.y / (collider.bounds.size.y / 2);
		
		inputValue += 0.5f;
		
		inputValue = valueChangeCurve.Evaluate(inputValue);

		// The marker first follows the hit in world space; the two checks below then clamp it in
		// local space.
		marker.transform.position = new Vector3(marker.transform.position.x, hitY + gameObject.transform.position.y, marker.transform.position.z);
	    
		if (marker.transform.localPosition.y >= maxHeight) {
			marker.transform.localPosition = new Vector3(marker.transform.localPosition.x, maxHeight, marker.transform.localPosition.z);
		}

		if (marker.transform.localPosition.y <= minHeight) {
			marker.transform.localPosition = new Vector3(marker.transform.localPosition.x, minHeight, marker.transform.localPosition.z);
		}
	}
	
	public override void OnMouseButtonUp ()
	{		
		isHolding = false;		
	}

	void Update() {
		if (PlayerController.currentVehicle == null) {
			return;
		}
		PlayerController.currentVehicle.joyAxisY = inputValue;
		
		
		// Runs only after release and only while the marker sits below -0.6. Each frame sets the
		// input back to zero.
		if (marker.transform.localPosition.y < -0.6f && !isHolding) {

			// refMarker holds the SmoothDamp velocity between frames, so this public field changes
			// at runtime.
			tempY = Mathf.SmoothDamp (marker.transform.localPosition.y, -0.6f, ref refMarker, 0.2f);
			
			inputValue = 0;
			
			marker.transform.localPosition = new Vector3(marker.transform.localPosition.x, tempY, marker.transform.localPosition.z);
			
		}
	}

}
