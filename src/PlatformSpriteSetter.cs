/*
 * In Awake, picks iosSprite on iPhone players and androidSprite on every other platform.
 */
using UnityEngine;

public class PlatformSpriteSetter : MonoBehaviour {

    public Sprite androidSprite;
    public Sprite iosSprite;
	// Use this for initialization
	void Awake () {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite)
        {
            sprite.sprite = Application.platform == RuntimePlatform.IPhonePlayer ? iosSprite : androidSprite;
        }
	}
}
