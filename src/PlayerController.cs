/*
 * Keeps one of the scene's vehicles under control: Start disables every vehicle and then selects
 * the one at currentVehicleIndex. NextVehicle cycles through the list, and each selection replaces
 * the vehicle GUI under the GUI controller's spot.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public static ControllableVehicle currentVehicle;
	public static PlayerController playerController;
	public ControllableVehicle[] vehiclesOnScene;
	public int currentVehicleIndex = 0;

	GameObject vehicleGui;

	void Awake () {
		playerController = this;
	}

	void Start () {
		foreach (ControllableVehicle vehicle in vehiclesOnScene) {
			vehicle.DisableVehicle();
		}
		SelectVehicle(currentVehicleIndex);
	}

	public void NextVehicle () {
		currentVehicle.DisableVehicle();
		// The modulo wraps the index, so with 3 vehicles and index 2, (2 + 1) % 3 gives 0.
		SelectVehicle((currentVehicleIndex + 1) % vehiclesOnScene.Length);
	}

	void SelectVehicle (int index) {
		currentVehicleIndex = index;
		currentVehicle = vehiclesOnScene[index];
		currentVehicle.EnableVehicle();
		if (vehicleGui != null) {
			Destroy(vehicleGui);
		}
		Transform spot = GuiController.guiController.vehicleGuiSpot.transform;
		vehicleGui = (GameObject)Instantiate(currentVehicle.GetVehicleGuiPrefab(), spot.position, spot.rotation);
		vehicleGui.transform.parent = spot;
	}
}
