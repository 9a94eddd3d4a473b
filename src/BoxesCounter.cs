/*
 * Attaches a component whose Start and Update hooks perform no work.
 */
using UnityEngine;

public class BoxesCounter : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
