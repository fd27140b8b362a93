/*
 * Rewrites the attached TextMesh's fixed text once in Awake, swapping hard-coded Russian words for
 * strings from LocalizationManager.
 */
using UnityEngine;

public class LocalizedProfitSetter : MonoBehaviour {

    void Awake()
    {
        TextMesh textMesh = GetComponent<TextMesh>();
        if (textMesh)
        {
            string text = textMesh.text;
            //Да, сложно, тупо, некрасиво. Ну что с этим сделать
            text = text.Replace("час", LocalizationManager.GetString("hour"));
            text = text.Replace("вместимость", LocalizationManager.GetString("capacity"));
            text = text.Replace("сек", LocalizationManager.GetString("sec"));
            text = text.Replace("Р", "&");
            text = text.Replace("бесплатно", LocalizationManager.GetString("free"));
            textMesh.text = text;
        }
        else
        {
            Debug.LogWarning("#TextSetter no textmesh");
        }
    }
}
