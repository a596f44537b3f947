using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public static PauseMenu myInstance;
	public GUISkin skin;
	public Texture pauseButton;
	public GameObject pausePanel; //holds the Continue, Restart, Main and Exit buttons.

	bool paused;
	float savedTimeScale;

	void Awake ()
	{
		myInstance = this;
	}

	void OnGUI ()
	{
		GUI.skin = skin;
		GUI.backgroundColor = Color.clear;
		if (!paused && GUI.Button(new Rect(Screen.width - 85, 10, 75, 75), pauseButton))
		{
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0;
			paused = true;
			pausePanel.SetActive(true);
		}
	}

	public void UnPauseGame ()
	{
		Time.timeScale = savedTimeScale;
		paused = false;
		pausePanel.SetActive(false);
	}

	void OnDisable ()
	{
		// Leaving the scene from the pause panel must not leave time frozen.
		if (paused)
		{
			UnPauseGame();
		}
	}
}
