/*
 * Destroys any non-Player collider entering its trigger, or that collider's parent if it has one.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag ("Player"))
			return;
		if (other.gameObject.transform.parent)
			Destroy (other.gameObject.transform.parent.gameObject);
		else
			Destroy (other.gameObject);
	}
}
