using UnityEngine;
using Facebook;

public class PTShare : MonoBehaviour {

	public GUISkin skin;
	public Texture share;

	void OnGUI ()
	{
		GUI.skin = skin;
		GUI.backgroundColor = Color.clear;
		// Sits at the bottom right, level with Die's Restart and Main buttons.
		if (GUI.Button(new Rect(Screen.width - 206, Screen.height - 100, 196, 91), share))
		{
			FB.Feed("I ran " + GameManager.score + " m and collected " + GameManager.myInstance.coincount + " coins!");
		}
	}
}
