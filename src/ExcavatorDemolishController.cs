/*
 * While the excavator is demolishing, casts 2 units along this object's down direction against
 * layer 12 only and sends DamageObject with 1000 to anything it hits.
 */
using UnityEngine;

public class ExcavatorDemolishController : MonoBehaviour {

	public ExcavatorVehicle excavator;

	// Update is called once per frame
	void Update () {
		if (excavator.isDemolishing) {
			Debug.DrawRay (transform.position, -transform.up);
			RaycastHit hit;
			if (Physics.Raycast (transform.position, -transform.up, out hit, 2.0f, 1 << 12)) {
				hit.collider.gameObject.SendMessage("DamageObject", 1000.0f);
			}
		}
	}
}
