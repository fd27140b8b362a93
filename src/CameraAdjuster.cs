using UnityEngine;

/// <summary>
/// adjusts orthographic camera size when instanced to avoid black bars on the sides of the screen
/// this works only for phones with narrow aspect, otherwise black bars appear at the top
/// </summary>
public class CameraAdjuster : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// For 1080x1920 this gives 480 * 1920 / 1080 / 200 ≈ 4.27.
		float scaleFactor = Utils.defaultScreenSize.x * Screen.height / Screen.width / 200;
		
		Camera[] cameras = FindObjectsOfType<Camera>();
		foreach (Camera cam in cameras) {
			cam.orthographicSize = scaleFactor;
		}
		// Runs once, and only on cameras that exist at Awake.
		Destroy(this);
	}
}
