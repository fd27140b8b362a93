using System;
using System.Collections.Generic;
using System.Xml;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// XML localization initializing and providing
/// </summary>
public static class LocalizationManager {
	/// <summary>
	/// dictionary containing localized strings
	/// </summary>
	static Dictionary<string, string> strings;

	/// <summary>
	/// current language string
	/// </summary>
	static string language;

	/// <summary>
	/// initializes the strings dictionary according to the corresponding xml file
	/// depending on user's language
	/// </summary>
	public static void Initialize(){
		strings = new Dictionary<string, string>();

		TextAsset textAsset;
	// Belarusian and Ukrainian devices also get the Russian file. Every other language gets
	// English.
	switch (Application.systemLanguage) {
			case SystemLanguage.Belarusian:
			case SystemLanguage.Russian:
			case SystemLanguage.Ukrainian:
				textAsset = Resources.Load<TextAsset>("localization/ru");			
				language = "russian";
				break;
			default:
				textAsset = Resources.Load<TextAsset>("localization/en");
				language = "english";
				break;
		}

		XmlDocument LocalizationDoc = new XmlDocument();
		// With no resolver, LoadXml does not fetch external DTDs or entities.
		LocalizationDoc.XmlResolver = null;
		LocalizationDoc.LoadXml(textAsset.text);
		
		// Each child of the first "localization" element is one string keyed by its id attribute.
		XmlNode LocalizationXml = LocalizationDoc.SelectNodes("localization")[0];
		
		foreach (XmlNode stringNode in LocalizationXml.ChildNodes)
		{
			// Every child must carry an id attribute, or this line throws.
			string id = stringNode.Attributes.GetNamedItem("id").Value;
			// For a duplicate id the last value wins, instead of Add throwing.
			if (strings.ContainsKey(id))
			{
				strings.Remove(id);
			}
			strings.Add(id, stringNode.InnerText.ToString());
		}
	}

	/// <summary>
	/// Gets the language.
	/// </summary>
	/// <returns>The language.</returns>
	public static string GetLanguage () {
		return language; 

	}	

	/// <summary>
	/// Gets the string corresponding to the provided key
	/// </summary>
	/// <returns>The corresponding string</returns>
	/// <param name="id">The key</param>
	public static string GetString(string id){
		// Lazy setup, so callers need not call Initialize first.
		if (strings == null){
			Initialize();
		}
		
		// A null id and an unknown id both log a warning and return an empty string; neither
		// throws.
		if (id == null){
			Debug.LogWarning("No such localization string = " + id);
			return string.Empty;
		}
		
		if (strings.ContainsKey(id)){
			return strings[id];
		}
		else {
			Debug.LogWarning("No such localization string = " + id);
			return string.Empty;
		}
	}

}
