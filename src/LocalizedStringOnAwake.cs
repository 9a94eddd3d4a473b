/*
 * On Awake, copies the localized text into this object's TextMesh.
 */
using UnityEngine;

public class LocalizedStringOnAwake : MonoBehaviour {

	public SoLocalizationText localizedText;

	void Awake () {
		GetComponent<TextMesh>().text = localizedText.Text;
	}
}
