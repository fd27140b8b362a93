/*
 * Copies the layer value into the MeshRenderer's sorting order at Start. Call Set again after
 * changing layer.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour {

	public int layer;
	void Start () {
		Set ();
	}
	
	void Update () {
	
	}

	public void Set()
	{
		GetComponent<MeshRenderer>().sortingOrder=layer;
	}
}
