/*
 * Marks arrows that enter this trigger as visible through their Locator.
 */
using UnityEngine;

public class Detector : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) 
	{
		if (other.CompareTag ("Arrow"))
		{
			other.gameObject.GetComponent<Locator>().isVisible = true;
		}
	}

}
