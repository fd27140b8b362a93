/*
 * Fills the TextMesh with the localized rate_text, wrapped by Utils.FormatString with a limit of
 * 17.
 */
using UnityEngine;

public class RateTextEnabler : MonoBehaviour {

    public bool rus; //костыль костыль костыль
	
	void Start () {
        GetComponent<TextMesh>().text = Utils.FormatString(LocalizationManager.GetString("rate_text"), 17);
	}
	
	void Update () {
	
	}
}
