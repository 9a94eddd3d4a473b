/*
 * Options panel. GuiUpdate mirrors GameController's sound and music flags onto on/off icon pairs
 * and shows the preferred language each update. The toggle handlers are private and reached by
 * message. Each one flips a flag and saves it. The language toggle also cycles through
 * availableLanguages and rewrites the texts already on screen. GuiStart is overridden with an
 * empty body, so nothing runs at start.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsGuiWindow : GuiWindow
{
	public GameObject soundOn;
	
	public GameObject soundOff;

	public GameObject musicOn;
	
	public GameObject musicOff;
	
	public TextMesh currentLanguageText;
	
	public List<string> availableLanguages;
	
	protected override void GuiStart() {
	}
	
	protected override void GuiUpdate() {
		base.GuiUpdate();
		if (currentLanguageText != null) {
			currentLanguageText.text = SoLocalization.PreferredLanguage;
		}
		// Each pair of checks calls SetActive only when an icon's state differs from the flag. On
		// and off icons always end up opposite.
		if (GameController.instance.isSoundOn == true && soundOn.activeSelf == false) {
			soundOn.SetActive(true);
		}
		if (GameController.instance.isSoundOn == false && soundOn.activeSelf == true) {
			soundOn.SetActive(false);
		}
		
		if (GameController.instance.isSoundOn == false && soundOff.activeSelf == false) {
			soundOff.SetActive(true);
		}
		
		if (GameController.instance.isSoundOn == true && soundOff.activeSelf == true) {
			soundOff.SetActive(false);
		}
		
		if (GameController.instance.isMusicOn == true && musicOn.activeSelf == false) {
			musicOn.SetActive(true);
		}
		if (GameController.instance.isMusicOn == false && musicOn.activeSelf == true) {
			musicOn.SetActive(false);
		}
		
		if (GameController.instance.isMusicOn == true && musicOff.activeSelf == true) {
			musicOff.SetActive(false);
		}
		
		if (GameController.instance.isMusicOn == false && musicOff.activeSelf == false) {
			musicOff.SetActive(true);
		}
	}
	
	private void OnToggleSound() {
		if (GameController.instance.isSoundOn) {
			GameController.instance.isSoundOn = false;
		} else {
			GameController.instance.isSoundOn = true;
		}
		
		GameController.SaveSoundState();
	}
	
	private void OnToggleMusic() {
		if (GameController.instance.isMusicOn) {
			GameController.instance.isMusicOn = false;
		} else {
			// Only the switch to music-on resets this timer.
			AudioSourceController.musicTimeOutTime = 0;
			GameController.instance.isMusicOn = true;
		}
		GameController.SaveMusicState();
	}
	
	private void OnToggleLanguage() {
		
		// A language missing from the list gives -1, which becomes 0, so the first entry is
		// picked. Example: with three entries and the third current, index 3 wraps to 0. An empty
		// list makes the indexing throw.
		int index = availableLanguages.IndexOf(SoLocalization.PreferredLanguage);
		
		index++;
		
		if (index >= availableLanguages.Count) {
			index = 0;
		}
		
		SoLocalization.PreferredLanguage = availableLanguages[index];
		
		// LocalizedGuiText writes its text only in OnEnable, so texts that are already enabled are
		// rewritten here.
		LocalizedGuiText[] localizedTexts = FindObjectsOfType<LocalizedGuiText>();
		foreach (LocalizedGuiText text in localizedTexts) {
			text.GetComponent<GUIText>().text = text.localizedText.Text;
		}

		LocalizedStringOnAwake[] localizedStrings = FindObjectsOfType<LocalizedStringOnAwake>();
		foreach (LocalizedStringOnAwake text in localizedStrings) {
			text.GetComponent<TextMesh>().text = text.localizedText.Text;
		}
		
		// The weather window is optional; when none is in the scene, its refresh is skipped.
		WeatherGuiWindow weatherGuiWindow = FindObjectOfType<WeatherGuiWindow>();
		if (weatherGuiWindow != null) {
			weatherGuiWindow.RefreshText();
		}        
		

	}
}
