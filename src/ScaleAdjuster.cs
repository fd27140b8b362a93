/*
 * In Awake, stretches only the y scale by the screen height at a 480 width, divided by artHeight.
 */
using UnityEngine;

public class ScaleAdjuster : MonoBehaviour {

    public float artHeight = 800f;
	// Use this for initialization
	void Awake () {
        // Integer math: a 1080x1920 screen gives 480*1920/1080 = 853, so the y scale is multiplied
        // by 853/800.
        int scaleFactor = 480 * Screen.height / Screen.width;                    
        Vector3 selfScale = transform.localScale;

        transform.localScale = new Vector3(selfScale.x, selfScale.y * scaleFactor / artHeight, selfScale.z);
	}
}
