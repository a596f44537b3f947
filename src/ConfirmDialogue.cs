using UnityEngine;
using System.Collections;

public class ConfirmDialogue : MonoBehaviour {

	public static ConfirmDialogue instance;



	// Use this for initialization
	void Start () 
	{
		instance = this;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			 StartCoroutine(Quit());
		}
	}

	IEnumerator Quit()
	{
		// Waits a tenth of a second so the current frame can finish before the app quits.
		yield return new WaitForSeconds(.1f);
		Application.Quit();
	}
}
