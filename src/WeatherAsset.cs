/*
 * Data for one weather type: name, icon, light, ambient and linear fog settings, a particle
 * effect, and a storm flag with its thunder sound.
 */
using UnityEngine;

public class WeatherAsset : ScriptableObject
{
	public SoLocalizationText weatherName;
	public Sprite weatherIcon;
	public Color lightColor = Color.white;
	public float lightIntensity = 1f;
	public AnimationCurve lightIntensityMax = new AnimationCurve();
	public Color ambientColor = Color.gray;
	public Color fogColor = Color.gray;
	public float linearFogStart = 0f;
	public float linearFogEnd = 300f;
	public GameObject particleEffect;
	public bool isStorm;
	public AudioClip thunderSound;
}
