/*
 * Applies the static currentWeather, set by WeatherGuiWindow, to the scene when it starts: light
 * color and intensity, ambient light, fog and an optional particle effect. In scene 0 the
 * particles sit above the camera. In any other scene they follow the player's vehicle every frame,
 * and storm weather runs a repeating lightning flash.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {

	public static WeatherAsset currentWeather;
	public GameObject weatherParticle;
	
	public Light currentLight;
	public float delay;
	public float miniDelay;
	public bool lightOn;
	private ControllableVehicle lastVehicle;
	/// <summary>
	/// Position along the lightning intensity curve while a flash is running.
	/// </summary>
	public float a;
	public bool oneShot = true;
	public void GenerateWeather(){
		
		currentLight.color = currentWeather.lightColor;
		currentLight.intensity = currentWeather.lightIntensity;
		RenderSettings.ambientLight = currentWeather.ambientColor;
				
		// Scene index 0 has no vehicle to attach the particles to, so they are placed 7 units
		// above the camera.
		if(Application.loadedLevel != 0){
			if(currentWeather.particleEffect){
				SetToTargetTransform targetPoint = FindObjectOfType<SetToTargetTransform>();
				weatherParticle = (GameObject)Instantiate(currentWeather.particleEffect,targetPoint.transform.position + new Vector3(0f,8f,0f),targetPoint.transform.rotation);
			}
		}else{
			
			if(currentWeather.particleEffect){
				Camera cam = FindObjectOfType<Camera>();
				weatherParticle = (GameObject)Instantiate(currentWeather.particleEffect,cam.transform.position + new Vector3(0f,7f,0f),cam.transform.rotation);
			}
		}
		
	}
	
	public void GenerateFog(){
		
		RenderSettings.fogColor = currentWeather.fogColor;
		RenderSettings.fogStartDistance = currentWeather.linearFogStart;
		RenderSettings.fogEndDistance =currentWeather.linearFogEnd;

	}
	
	void Start(){
		currentLight = FindObjectOfType<Light>();
		if(currentWeather)
		{
			GenerateWeather();
			GenerateFog();
		}
		
	}
	
	void Update(){
		if(Application.loadedLevel != 0){
			if(currentWeather)
			{
				if(currentWeather.particleEffect){
					// Keeps the effect 8 units above the current vehicle, matching where it was
					// spawned.
					weatherParticle.transform.position = PlayerController.currentVehicle.transform.position + new Vector3(0f,8f,0f);
				}
				if(currentWeather.isStorm)
				{
					GenerateStormLight();
				}
			}
		}
		
	}
	
	
	public void GenerateStormLight(){

			// delay grows by 2 per second. A new threshold from 40 to 59 is rolled every frame, so
			// a flash starts after roughly 20 to 30 seconds.
			delay +=Time.deltaTime*2f;
			if(((int)delay) >= Random.Range(40,60)){
				lightOn = true;
			}
			if(lightOn)
			{
				currentLight.intensity = currentWeather.lightIntensityMax.Evaluate(a);
				// oneShot makes the thunder sound play once per flash.
				if(oneShot){
					AudioSourceController.PlaySound2D(currentWeather.thunderSound);
					oneShot = false;
				}
				// a grows by 50 per second, so reaching 68 takes about 1.36 s.
				a+=Time.deltaTime*50f;
			}
			
			// Ends the flash, restores the normal light intensity and restarts the wait.
			if(a>=68f)
			{
				lightOn = false;
				a = 0;
				delay = 0;
				oneShot = true;
				currentLight.intensity = currentWeather.lightIntensity;
			}
	}
}
