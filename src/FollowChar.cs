using UnityEngine;

public class FollowChar : MonoBehaviour {
	
	public Transform player;
	/// <summary>
	/// Horizontal offset ahead of the player; y stays 0 and z -10.
	/// </summary>
	public float distance = 2.5f;

	private Transform _transform;
	
	// Use this for initialization
	void Awake () 
	{
		Application.runInBackground = false;
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//x , y, z
		_transform.position = new Vector3(player.position.x + distance,0,-10);
	}
}
