/*
 * Holds one text per language key and returns the text for the preferred language. Without that
 * key it returns values[0], and an empty string when there are no entries.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizationDictionary : DranoRia.Util.SerializableDictionary<string, string> {
}

public class SoLocalizationText : ScriptableObject
{
	public LocalizationDictionary texts = new LocalizationDictionary();

	public string Text {
		get {
			string text;
			if (texts.TryGetValue(SoLocalization.PreferredLanguage, out text)) {
				return text;
			}
			return texts.Count > 0 ? texts.values[0] : string.Empty;
		}
	}
}
