/*
 * Drag-to-scroll for swipableObject. The first held call records the start x of both the hit and
 * the object. Movement beyond 0.2 starts the drag and sets the target x. LateUpdate eases the
 * object toward the target and clamps its local x to xMin..xMax. Release throws the target further
 * in the drag direction. MachinesGuiWindow sets xMin to match its list length.
 */
using UnityEngine;

public class InteractiveGuiObjectSwipe : InteractiveGuiObject
{
	
	public GameObject swipableObject;
	
	private float startPosition;
	
	private bool firstPress;
	
	private float startPositionSwipableX;
	
	private bool isHolding;
	
	public float xMin;
	
	public float xMax;
	
	private float outVel;
	
	public float currentPositionX;

	public override void  OnMouseHold( Vector3 hitPosition )
	{
		

		
		if (!firstPress) {
			startPositionSwipableX = swipableObject.transform.position.x;		
			startPosition = hitPosition.x;
			firstPress = true;
		}

		// The 0.2 dead zone keeps taps and tiny jitters from moving the object.
		if (Mathf.Abs(startPosition - hitPosition.x) > 0.2f && !isHolding ) {
			isHolding = true;
		}
		if (isHolding) {
			
			// currentPositionX is a world-space target, while the limits in LateUpdate are local.
			currentPositionX = startPositionSwipableX + (hitPosition.x - startPosition);
		}
	}
	
	void Awake() {
		// Starting with the target at the current position means nothing moves until the first
		// drag.
		currentPositionX = swipableObject.transform.position.x;
	}

	void LateUpdate() {
		// The smoothing time is the remaining distance divided by 80. Example: 8 units away gives
		// 0.1 s, so the easing slows as the object closes in.
		float smoothedX = Mathf.SmoothDamp(swipableObject.transform.position.x, currentPositionX, ref outVel, Mathf.Abs(swipableObject.transform.position.x - currentPositionX) / 80);
		swipableObject.transform.position = new Vector3(smoothedX, swipableObject.transform.position.y, swipableObject.transform.position.z);
		if (swipableObject.transform.localPosition.x > xMax) {
			swipableObject.transform.localPosition = new Vector3(xMax, swipableObject.transform.localPosition.y, swipableObject.transform.localPosition.z);
		}
		
		if (swipableObject.transform.localPosition.x < xMin) {
			swipableObject.transform.localPosition = new Vector3(xMin, swipableObject.transform.localPosition.y, swipableObject.transform.localPosition.z);
		}
	}

	public override void OnMouseButtonUp()
	{
		firstPress = false;
		isHolding = false;
		
		// Example: target 10, object still at 12 gives 10 - 2 * 4 = 2. The target jumps 8 further
		// in the direction of the drag, which makes a fling.
		currentPositionX = currentPositionX - (swipableObject.transform.position.x - currentPositionX) * 4;
		

	}
}
