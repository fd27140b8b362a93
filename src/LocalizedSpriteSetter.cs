/*
 * In Awake, assigns rusSprite or engSprite to the attached SpriteRenderer, using the same three
 * system languages that LocalizationManager maps to its Russian file.
 */
using UnityEngine;

public class LocalizedSpriteSetter : MonoBehaviour {

    public Sprite engSprite;
    public Sprite rusSprite;


	// Use this for initialization
	void Awake () {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

        if (sprite)
        {
            switch (Application.systemLanguage) {
            case SystemLanguage.Belarusian:
			case SystemLanguage.Russian:
			case SystemLanguage.Ukrainian:
                sprite.sprite = rusSprite;
                break;
            default:
                sprite.sprite = engSprite;
                break;
            }
        }
	}
}
