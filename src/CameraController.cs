/*
 * Moves the camera after other updates each frame, easing its x toward the target and its y toward
 * a clamped fraction of the vertical gap.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public GameObject cameraTarget;
	public float smoothTime = 0.2f;	

	public bool cameraFollowX = true;
	public bool cameraFollowY = true;
	public bool cameraFollowHeight = true;

	public float cameraHeight = 2.5f;

	public float smooth = 1.5f;
	
	private Transform thisTransform;
	private float thresholdY = 0.35f;

	private float fraction = 0.4f;

	private float tempY;
	private float temp;
	private float temp2;

	private float tempX;

    void Start()
    {
		Application.runInBackground = false;
        thisTransform = transform;
		tempX = thisTransform.position.x;
    }

    void LateUpdate()
    {	
        if(cameraFollowX)
		{
			// The blend is a fixed 0.16 per frame (0.8 × 0.2) and is not scaled by frame time.
			tempX = Mathf.Lerp(tempX, cameraTarget.transform.position.x, 0.8f * smoothTime);
		}
    		
        if(cameraFollowY)
        {
            // Y changes only while the target is more than 0.35 units away vertically, so tempY
            // otherwise keeps its last value. Example: a target 2 units above gives temp 0.8,
            // which is the clamped goal.
            if(System.Math.Abs(cameraTarget.transform.position.y - thisTransform.position.y) > thresholdY)
            {
                temp = (cameraTarget.transform.position.y - thisTransform.position.y) * fraction;
				tempY = Mathf.Lerp(thisTransform.position.y, Mathf.Clamp(temp, -0.6f, 5), smooth * Time.smoothDeltaTime);
            }
        }

        // The 3.5 offset places the camera ahead of the target on x, and z is unchanged.
        thisTransform.position = new Vector3(tempX + 3.5f, tempY, thisTransform.position.z);
    }
}
