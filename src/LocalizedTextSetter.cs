using UnityEngine;

/// <summary>
/// Sets a localized string from the current language's strings dictionary as the value of the attached TextMesh.
/// </summary>
public class LocalizedTextSetter : MonoBehaviour {
	/// <summary>
	/// The string identifier.
	/// </summary>
	public string stringID;
	/// <summary>
	/// Zero or less means no wrapping. A positive value is the line length passed to FormatString.
	/// </summary>
	public int stringLength;

    void Awake ()
    {
        TextMesh textMesh = GetComponent<TextMesh>();
        if (textMesh)
        {
            if (stringLength > 0)
            {
                // FormatString breaks a line only after it has passed stringLength, so lines may
                // run longer.
                textMesh.text = Utils.FormatString(LocalizationManager.GetString(stringID), stringLength);
            }
            else
            {
                textMesh.text = LocalizationManager.GetString(stringID);
            }
        }
        else
        {
            Debug.LogWarning("#TextSetter no textmesh");
        }
    }
}
