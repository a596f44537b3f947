using UnityEngine;

public class Locator : MonoBehaviour {

	[HideInInspector]
	public bool isVisible; //set by the Detector once the arrow is on screen.
	public GameObject sign;

	void Update ()
	{
		// Until the arrow is on screen, its warning sign stands at the right edge, level with it.
		if (!isVisible)
		{
			Vector3 edge = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
			sign.transform.position = new Vector3(edge.x - 0.5f, transform.position.y, 0);
		}
		sign.SetActive(!isVisible);
	}
}
