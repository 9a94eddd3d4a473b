/*
 * Copies the localized string into the sibling GUIText each time the component is enabled.
 */
using UnityEngine;

public class LocalizedGuiText : MonoBehaviour {

	public SoLocalizationText localizedText;

	void OnEnable () {
		GetComponent<GUIText>().text = localizedText.Text;
	}
}
