/*
 * Each frame shows the vehicle's durability as a rounded percent. It sets the bar's width to
 * durability divided by VehicleAsset.maxRepair.
 */
using UnityEngine;

public class DurabilityGuiWindow : MonoBehaviour {

	public VehicleAsset currentVehicle;
	public TextMesh durabilityText;
	public GameObject durabilityBar;

	private void Update () {
		float durability = currentVehicle.vehicleDurability.durability;
		durabilityText.text = Mathf.RoundToInt(durability) + "%";
		durabilityBar.transform.localScale = new Vector3(durability / VehicleAsset.maxRepair, 1, 1);
	}
}
