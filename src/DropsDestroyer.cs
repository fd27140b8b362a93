/*
 * Passes any collider entering this trigger to GameController's DestroyMoneyDrop.
 */
using UnityEngine;

public class DropsDestroyer : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		GameController.instance.DestroyMoneyDrop(other.gameObject);
	}
}
