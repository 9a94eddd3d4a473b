/*
 * When a collider whose tag equals triggerTag enters this trigger, sends the named message to
 * messageTarget. With isOneTime set, the first such send clears isEnabled, so later entries are
 * ignored.
 */
using UnityEngine;

public class MessageOnTriggerEnter : MonoBehaviour {

	public GameObject messageTarget;
	public string message;

	public bool isOneTime = true;
	public bool isEnabled = true;
	public string triggerTag = "none";

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other){
        
		if (!isEnabled){
						return;
				}

		if (other.tag == triggerTag){

			messageTarget.SendMessage(message);
			
			if (isOneTime){
				isEnabled = false;
			}
			
		}

	}
}
