/*
 * Stores the chosen language in PlayerPrefs, giving English when none is saved.
 */
using UnityEngine;

public static class SoLocalization
{
	public static string PreferredLanguage {
		get { return PlayerPrefs.GetString("language", "English"); }
		set { PlayerPrefs.SetString("language", value); }
	}
}
