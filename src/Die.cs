/*
 * Draws two bottom-left image buttons on each GUI pass. One reloads the current scene, and the
 * other loads Title.
 */
using UnityEngine;

public class Die : MonoBehaviour {

	public GUISkin skin;
	public Texture restart;
	public Texture main;

	void OnGUI()
	{
		GUI.skin = skin;

		GUI.backgroundColor = Color.clear;

		if (GUI.Button(new Rect(10, Screen.height - 100, 196, 91), restart))
		{
			Application.LoadLevel (Application.loadedLevel);
			
		}
		if (GUI.Button(new Rect(206, Screen.height - 100, 196, 91), main))
		{
			Application.LoadLevel ("Title");
			
		}
	}
	
	
	
}
