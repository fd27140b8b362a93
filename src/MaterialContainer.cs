/*
 * Holds two font materials that are reached through an instance found lazily in the scene.
 */
using UnityEngine;

public class MaterialContainer : MonoBehaviour {
    private static MaterialContainer _instance;
    public static MaterialContainer instance
    {
        get
        {
            // The search runs on first access and again after the cached object is destroyed,
            // because Unity's null check is true for destroyed objects.
            if (_instance == null)
            {
                _instance = FindObjectOfType<MaterialContainer>();
            }
            return _instance;
        }
    }
    public Material red_font;
    public Material white_font;
    
	void Start () {
	
	}
	
	void Update () {
	
	}
}
