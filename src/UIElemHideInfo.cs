/*
 * Serializable record pairing a transform with its shown and hidden positions.
 */
using UnityEngine;

[System.Serializable]
public class UIElemHideInfo
{
	public Vector3 startPos;
	public Vector3 hidePos;
	public Transform node;
}
