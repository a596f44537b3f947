/*
 * Loads the Title scene when exactly one touch lands on this object's 2D collider.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	
	void Update () 
	{
		
		if (Input.touchCount == 1) 
		{
			Vector3 t_ray = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			Vector2 ray = new Vector2(t_ray.x,t_ray.y);
			if (this.GetComponent<Collider2D>() == Physics2D.OverlapPoint(ray))
			{
				Application.LoadLevel ("Title");
			}
		}

	}

}
