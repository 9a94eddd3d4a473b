/*
 * Base behaviour for a vehicle the player can drive. Each frame Update reads input through
 * HandleInput, applies it through HandleMovement, and shows the worker mesh only while this is the
 * current vehicle. It also spawns a broken or repair effect when the durability modifier crosses a
 * threshold, and FixedUpdate forwards to HandleFixedUpdate. Derived classes such as CraneVehicle
 * override these virtual hooks and the button hooks, and read axisX and axisY after calling the
 * base input step.
 */
using UnityEngine;

public class ControllableVehicle : MonoBehaviour {


    [HideInInspector]
    public float joyAxisX = 0;
    [HideInInspector]
    public float joyAxisY = 0;

	public GameObject backLightsObject;
	public float brokenParticleEmmissionRate;
	public ParticleSystem brokenParticleSystem;
	public GameObject brokenEffectPrefab;
	public GameObject repairEffectPrefab;
	public VehicleAsset vehicleAsset;
	public GameObject vehicleGuiPrefab;
	public AudioSourceController engineAudio;
	public AudioSourceController backingAudio;
	public AudioSourceController hydraulicsAudio;
	public GameObject workerMesh;
	public float durabilitySpeedModifier = 1.0f;
	public float speedUpgradeModifier = 1f;

	
    protected SimpleVehicleCamera _thirdPersonCamera;
	protected float negativeSpeedModifier=1f;
	protected float lastDurabilitySpeedModifier=1.0f;
	
	public SimpleVehicleCamera thirdPersonCamera
	{
		get
		{
			// Found the first time it is needed among the parent's children, then cached, so the
			// vehicle must have a parent that holds a SimpleVehicleCamera.
			if (_thirdPersonCamera == null)
			{
				_thirdPersonCamera = transform.parent.GetComponentInChildren<SimpleVehicleCamera>();
			}
			return _thirdPersonCamera;
		}
	}

	void Start() {
		Initialize();
		if (backingAudio != null) {
			backingAudio.isSourceEnabled = false;
		}
	}

	protected virtual void Initialize() {
	}

    public float axisX;
	public float axisY;

	protected virtual void HandleInput() {
        // The axes are zeroed first, so a vehicle that is not current, or a paused or
        // tutorial-blocked game, reads no movement this frame.
        axisX = 0.0f;
        axisY = 0.0f;
		if (PlayerController.currentVehicle == this && GameStatesController.state == GAME_STATE.NORMAL && !GameStatesController.isPaused
		     && TutorialGuiWindow.currentTutorial == null && !RepairSimulationGuiWindow.isOnScreen) {
            axisX = Mathf.Clamp(joyAxisX + Input.GetAxis("Horizontal"), -1.0f, 1.0f);
            axisY = Mathf.Clamp(joyAxisY + Input.GetAxis("Vertical"), -1.0f, 1.0f);
		}
	}

	public virtual void DisableVehicle() {
		thirdPersonCamera.gameObject.SetActive(false);
		if (engineAudio != null) {
			engineAudio.isSourceEnabled = false;
		}
		if (backingAudio != null) {
			backingAudio.isSourceEnabled = false;
		}
    }

    public virtual void EnableVehicle() {
		thirdPersonCamera.gameObject.SetActive(true);
		if (engineAudio != null) {
			engineAudio.isSourceEnabled = true;
		}
    }

	protected virtual void HandleMovement() {

		// Requires brokenParticleSystem to be set; overriding classes call this base step first.
		brokenParticleSystem.emissionRate = brokenParticleEmmissionRate;
	}
	#region button functions
	public virtual void OnButton0(){}
	public virtual void OnButton1(){}
	public virtual void OnButton2(){}
	public virtual void OnButton3(){}
	public virtual void OnButton4(){}
	public virtual void OnButton5(){}
	#endregion

	public virtual GameObject GetVehicleGuiPrefab() {
		return vehicleGuiPrefab;
	}

	void Update() {
		HandleInput();
		HandleMovement();

		if (workerMesh != null) {
			if (PlayerController.currentVehicle == this) {
				workerMesh.SetActive(true);
			} else {
				workerMesh.SetActive(false);
			}
		}
		
		// Compares with last frame's value. A drop that leaves the modifier below 1 (1.0 to 0.8,
		// or 0.8 to 0.6) spawns the broken effect, and a rise that reaches 1 or more spawns the
		// repair effect. The first second after level load is skipped, and engineAudio must be set
		// because effects appear at its position.
		if (Time.timeSinceLevelLoad > 1.0f
		    && durabilitySpeedModifier < lastDurabilitySpeedModifier
		    && durabilitySpeedModifier < 1.0f) {
			Instantiate(brokenEffectPrefab, engineAudio.transform.position, transform.rotation);
		}
		if (Time.timeSinceLevelLoad > 1.0f
		    && durabilitySpeedModifier > lastDurabilitySpeedModifier
		    && durabilitySpeedModifier >= 1.0f) {
			Instantiate(repairEffectPrefab, engineAudio.transform.position, transform.rotation);
		}

		// Updated every frame so each effect spawns only on the frame the value changes.
		lastDurabilitySpeedModifier = durabilitySpeedModifier;
	}

	void FixedUpdate() {
		HandleFixedUpdate();
	}

	protected virtual void HandleFixedUpdate() {}
}
