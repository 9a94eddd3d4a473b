/*
 * Drives the object with the arrow keys. Up and Down move it along its own forward axis at
 * moveSpeed units per second, and Left and Right yaw it at rotateSpeed degrees per second. Gas,
 * TurnLeft and TurnRight take the same steps for callers outside Update.
 */
using UnityEngine;

public class Mover : MonoBehaviour {

	bool mouseDown;

	float moveSpeed = 5.0f;
	float rotateSpeed = 50.0f;

	public void Gas(){

		// Scaling by Time.deltaTime makes the step independent of frame rate; at 5 units per
		// second and a 0.02 s frame, the step is 0.1 units.
		transform.Translate (Vector3.forward * moveSpeed * Time.deltaTime);
	
	}

	public void TurnLeft(){

		transform.Rotate(Vector3.down * rotateSpeed * Time.deltaTime);
	
	}

	public void TurnRight(){
		
		transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
		
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		//forward
		if (Input.GetKey (KeyCode.UpArrow)) {
			transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
		}
		
		//Reverse
		if (Input.GetKey (KeyCode.DownArrow)) {
			transform.Translate(Vector3.back * moveSpeed * Time.deltaTime);
		}
		
		//left
		if (Input.GetKey (KeyCode.LeftArrow)) {
			transform.Rotate(Vector3.down * rotateSpeed * Time.deltaTime);
		}
		
		//right
		if (Input.GetKey (KeyCode.RightArrow)) {
			transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
		}
	}
}
