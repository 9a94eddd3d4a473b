/*
 * Keeps the excavator's shovel state in step with its dig cycle. Filling marks the shovel full,
 * shows the sand mesh and takes shovelSize from the current dig spot. Emptying starts the sand
 * particles and gives the same shovelSize to the current drop spot, and the end call hides the
 * sand and clears the full flag. The remaining calls clear the dropping and demolishing flags.
 */
using UnityEngine;

public class ExcavatorDiggingController : MonoBehaviour {

	public ExcavatorVehicle excavator;
	public ParticleSystem shovelSandParticle;
	public GameObject shovelSand;
	public float shovelSize = 0.1f;

	// Update is called once per frame
	void Update() {
		// Looked up by tag every frame until found, so a sand mesh that appears later is still
		// picked up.
		if (shovelSand == null) {
			shovelSand = GameObject.FindWithTag("Sand Mesh Excavator");
		}
	}

	public void FillShovel() {
        shovelSandParticle.GetComponent<AudioSource>().Play();
		excavator.isShovelFull = true;
		shovelSand.renderer.enabled = true;
		excavator.currentDigSpot.OnDig(shovelSize);
	}

	public void EmptyShovelStart() {
        shovelSandParticle.GetComponent<AudioSource>().Play();
		shovelSandParticle.emissionRate = 30.0f;
		excavator.currentDropSpot.OnDrop(shovelSize);
	}

	public void EmptyShovelEnd() {
		shovelSand.renderer.enabled = false;
		excavator.isShovelFull = false;
		shovelSandParticle.emissionRate = 0.0f;
	}

	public void DroppingAnimationEnd() {
		excavator.isDropping = false;
	}

	public void DemolishingAnimationEnd() {
		excavator.isDemolishing = false;
	}
}
