using UnityEngine;

public class PlatformSpriteSetter : MonoBehaviour {

    public Sprite androidSprite;
    public Sprite iosSprite;
	// Use this for initialization
	void Awake () {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite)
        {
            // Assigns androidSprite whatever the platform.
            sprite.sprite = androidSprite;
        }
	}
}
