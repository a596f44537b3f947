using UnityEngine;

public class CameraShake : MonoBehaviour {

	public float shakeAmount = 0.1f;
	public float shakeDuration = 0.2f;

	float shakeLeft;

	public void DoShake ()
	{
		shakeLeft = shakeDuration;
	}

	void LateUpdate ()
	{
		// Runs after CameraController has placed the camera, so the offset shows on top of the follow.
		if (shakeLeft > 0)
		{
			shakeLeft -= Time.deltaTime;
			transform.position = transform.position + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
		}
	}
}
