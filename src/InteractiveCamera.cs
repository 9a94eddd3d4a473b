/*
 * Turns mouse and touch input into hover, press, hold, release and click calls on
 * InteractiveGuiObject components hit by a ray from this camera. Update calls CameraLoop, which
 * passes each touch, or mouse button 0 as touch 0, to HandleSingleTap. That method keeps per-touch
 * arrays of the hovered object and the object the press began on. A blocking camera that has
 * something under the same touch takes precedence, and the static busy flag suppresses presses and
 * clicks.
 */
using UnityEngine;

public class InteractiveCamera : MonoBehaviour {

	#region Variables
	public InteractiveCamera blockingCamera;
	/// <summary>
	/// All per-touch arrays are indexed by touch id and sized 15 in Start, so ids must stay between
	/// 0 and 14.
	/// </summary>
	public bool[] somethingBelowMouse;
	public GameObject[] lastObject;
	public InteractiveGuiObject[] lastObjectInteractiveComponent;
	public InteractiveGuiObject[] starClickInteractiveComponent;
	public GameObject[] starClickObject;
	public static bool busy = false; // Used for when menu fading.
	#endregion
	public delegate void OnMouseClickInteractiveAction ();

	/// <summary>
	/// Static event raised for every click delivered by any InteractiveCamera, just before the
	/// clicked object's own OnMouseClick.
	/// </summary>
	public static event OnMouseClickInteractiveAction OnMouseClickInteractiveEvent;
	#region Initialization
	// Use this for initialization
	void Start () {
		somethingBelowMouse = new bool[15];
		lastObject = new GameObject[15];
		lastObjectInteractiveComponent = new InteractiveGuiObject[15];
		starClickObject = new GameObject[15];
		starClickInteractiveComponent = new InteractiveGuiObject[15];

	}
	#endregion
	#region Input Handling
	public void HandleSingleTap( Vector3 tapPosition, bool isDown, bool isUp, bool isPressing, int touchId ) {
		// When the blocking camera has something under this touch, this camera drops its hover
		// without calling OnMouseExit and ignores the touch. While LoadingController.isLoading is
		// set, the block is lifted.
		if( blockingCamera != null )
			if( blockingCamera.somethingBelowMouse[touchId] && !LoadingController.isLoading) {
				lastObject[touchId] = null;
				lastObjectInteractiveComponent[touchId] = null;
				return;
			} 
		Ray ray = camera.ScreenPointToRay( tapPosition );
		RaycastHit hit;
		bool hitObject = Physics.Raycast(ray,out hit);
		if( !hitObject ) {
			if( lastObjectInteractiveComponent[touchId] != null )
				lastObjectInteractiveComponent[touchId].OnMouseExit();
			lastObject[touchId] = null;
			lastObjectInteractiveComponent[touchId] = null;
			somethingBelowMouse[touchId] = false;
		} else
			somethingBelowMouse[touchId] = true;
		
		// Moving onto a new object calls OnMouseEnter on it before OnMouseExit on the previous
		// one.
		if( hitObject && (lastObject[touchId] != hit.collider.gameObject) ) {
			// if an interactive gui object, set it as the new last object seen by the mouse.
			if( hit.collider.gameObject.GetComponent<InteractiveGuiObject>() != null ) {
				InteractiveGuiObject newObject = hit.collider.gameObject.GetComponent<InteractiveGuiObject>();
				newObject.OnMouseEnter();
			}
			// if there is a last object also tell it the mouse has exited it.
			if( (lastObject[touchId] != null)
					&& (lastObject[touchId].GetComponent<InteractiveGuiObject>() != null) ) {
				lastObject[touchId].GetComponent<InteractiveGuiObject>().OnMouseExit();
			}
			lastObject[touchId] = hit.collider.gameObject;
			lastObjectInteractiveComponent[touchId] = lastObject[touchId].GetComponent<InteractiveGuiObject>();
		}
		
		// if released over the object the press started on, click it.
		if( (starClickObject[touchId] == lastObject[touchId])
				&& !busy
				&& isUp
				&& lastObject[touchId] != null 
				&& lastObjectInteractiveComponent[touchId] != null ) {
			// The click runs before the release cleanup below, because that cleanup nulls
			// starClickObject. Pressing on one object and releasing on another never reaches this
			// point.
			if(OnMouseClickInteractiveEvent != null) 
				OnMouseClickInteractiveEvent();
			lastObjectInteractiveComponent[touchId].OnMouseClick();
			lastObject[touchId] = null;
			lastObjectInteractiveComponent[touchId] = null;
			starClickInteractiveComponent[touchId] = null;
		}
		
		// on mouse button up, clear star click variable
		if( !busy
				&& isUp
				&& starClickObject[touchId] != null 
				&& starClickObject[touchId].GetComponent<InteractiveGuiObject>() != null ) {
			starClickObject[touchId].GetComponent<InteractiveGuiObject>().OnMouseButtonUp();
			starClickObject[touchId] = null;
		}
		
		// If we are bidden to do something on mouse down, let's do that thing.
		if( !busy
				&& isDown
				&& lastObject[touchId] != null
				&& (lastObject[touchId].GetComponent<InteractiveGuiObject>() != null) ) {
		// The press target comes from lastObject as updated earlier in this same call, so a tap
		// that starts on a button hovers and presses it in one frame.
		starClickObject[touchId] = lastObject[touchId];
		starClickInteractiveComponent[touchId] = starClickObject[touchId].GetComponent<InteractiveGuiObject>();
		starClickInteractiveComponent[touchId].OnMouseButtonDown();
		}

		if( !busy && isPressing ) {
			if( starClickInteractiveComponent[touchId] != null )
				starClickInteractiveComponent[touchId].OnMouseHold( hit.point );
		}
		
		// A release ends all tracking for this touch, so the next touch starts with no hover and
		// no press.
		if( !busy && isUp ) {
			lastObject[touchId] = null;
			starClickInteractiveComponent[touchId] = null;
			starClickObject[touchId] = null;
			lastObjectInteractiveComponent[touchId] = null;
		}
	}
	
	public virtual void CameraLoop () {
		if( Application.platform == RuntimePlatform.IPhonePlayer
				|| Application.platform == RuntimePlatform.Android) {
			for( int i = 0; i < Input.touches.Length; ++i ) {
				// isPressing is true for every phase except Ended and Canceled, including Began,
				// so OnMouseHold also fires on the first frame of a touch.
				HandleSingleTap( new Vector3( Input.touches[i].position.x, Input.touches[i].position.y, 0 ), Input.touches[i].phase == TouchPhase.Began, Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled, Input.touches[i].phase != TouchPhase.Ended && Input.touches[i].phase != TouchPhase.Canceled, Input.touches[i].fingerId );
			}
		} else {
			HandleSingleTap( Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), Input.GetMouseButton(0), 0 );
		}
	}
	#endregion
	#region Update
	// Update is called once per frame
	void Update () {
		CameraLoop();
	}
	#endregion
}
