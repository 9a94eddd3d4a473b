/*
 * Picks the day's weather from weatherList and publishes it to WeatherController.currentWeather,
 * which that controller reads in its Start. The weather icon and the day label are updated as
 * well.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeatherGuiWindow : GuiWindow {

	public List<WeatherAsset> weatherList;
	public SpriteRenderer weatherIcon;
	public WeatherAsset currentWeather;
	
	public TextMesh currentWeatherText;
	public TextMesh dayTextMesh;
	
	public SoLocalizationText dayText;
	
	void Awake(){
		SelectWeather();
	}
	
	public void RefreshText(){
		currentWeatherText.text = currentWeather.weatherName.Text;
		dayTextMesh.text = dayText.Text + " " + GameController.day;
	}
	
	public void SelectWeather(){
		// Seeding with the day gives the same weather on every visit during that day.
		Random.seed = GameController.day;
		currentWeather = weatherList[Random.Range(0,weatherList.Count)];
		weatherIcon.sprite = currentWeather.weatherIcon;
		WeatherController.currentWeather = currentWeather;
		currentWeatherText.text = currentWeather.weatherName.Text;
		dayTextMesh.text = dayText.Text + " " + GameController.day;
	}
}
