/*
 * On Awake, treats the sibling Text's content as a key and replaces it with the localized string.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
	void Awake()
	{
		Text txt = GetComponent<Text>();
		txt.text = LocalizationManager.GetString(txt.text);
	}
}
