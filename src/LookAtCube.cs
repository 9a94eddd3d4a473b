/*
 * Each frame, turns this object so its forward axis points at the target transform.
 */
using UnityEngine;

public class LookAtCube : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	    transform.LookAt(target);
	}
}
