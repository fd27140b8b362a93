/*
 * In Awake, sets the attached TextMesh to the localized string for stringId; a missing key gives
 * empty text.
 */
using UnityEngine;

public class Localizer : MonoBehaviour {

	public string stringId;

	void Awake(){
		TextMesh textMesh = GetComponent<TextMesh> ();
		if (textMesh) {
				textMesh.text = LocalizationManager.GetString (stringId);
		} else {
				Debug.LogWarning ("#TextSetter no textmesh");
		}

	}

	// Update is called once per frame
	void Update () {
	
	}
}
