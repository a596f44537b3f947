/*
 * While enabled, repeatedly spawns a random obj prefab at this position and pushes it left.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	public float spawnMin = 4f;
	public float spawnMax = 8f;
	public GameObject[] obj;

	void OnEnable () {
		Application.runInBackground = false;
		Shoot ();
		}

	void Shoot (){
		GameObject go = Instantiate(obj[Random.Range(0,obj.Length)], transform.position, Quaternion.identity);
		go.GetComponent<Rigidbody2D>().AddForce(Vector3.left * 200f);
		// This self-rescheduling loop runs until OnDisable calls CancelInvoke, and re-enabling
		// starts it again.
		Invoke ("Shoot", Random.Range(spawnMin, spawnMax));
	}


	void OnDisable () {
		CancelInvoke();
		}
}
