/*
 * Applies sortingLayer to this renderer, or to a whole transform hierarchy, and destroys the
 * component in Awake when the application is playing.
 */
using UnityEngine;

public class SortingLayerAdjuster : MonoBehaviour {

    public string sortingLayer;

    void Awake()
    {
        if (Application.isPlaying)
        {
            Destroy(this);
        }
    }

	public void SetLayer () {
        if (sortingLayer != string.Empty)
        {
            renderer.sortingLayerName = sortingLayer;   
        }
	}

    public void SetLayerWithChildren(Transform parent)
    {
        // An empty layer name stops the whole recursion; otherwise every renderer in the hierarchy
        // gets the layer, parent before children.
        if (sortingLayer == string.Empty)
        {
            return;
        }
        
        if (parent.renderer)
        {
            parent.renderer.sortingLayerName = sortingLayer;
        }
        
        foreach (Transform child in parent)
        {
            SetLayerWithChildren(child);
        }
    }    
}
