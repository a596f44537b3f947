/*
 * When exactly one touch lands on this object's 2D collider, resumes the game through PauseMenu's
 * shared instance.
 */
using UnityEngine;

public class Continue : MonoBehaviour {

	// Update is called once per frame
	void Update () 
	{
		

		if (Input.touchCount == 1) 
			{
			Vector3 t_ray = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			Vector2 ray = new Vector2(t_ray.x,t_ray.y);
				if (this.GetComponent<Collider2D>() == Physics2D.OverlapPoint(ray))
					{
					PauseMenu.myInstance.UnPauseGame();
					}
			}
	}



}
