/*
 * Pins the chosen position axes to their values at Start, undoing any movement on those axes every
 * frame.
 */
using UnityEngine;

public class FreezeMovement : MonoBehaviour {

	public bool FreezeX;
	public bool FreezeY;
	public bool FreezeZ;
	
	private Vector3 m_OriginPos;
	
	void Start () 
	{
		Application.runInBackground = false;
		m_OriginPos = transform.position;
	}
	
	void Update () 
	{
		Vector3 tempPos = transform.position;
		
		if (FreezeX)
			tempPos.x =  m_OriginPos.x;
		if (FreezeY)
			tempPos.y =  m_OriginPos.y;		
		if (FreezeZ)
			tempPos.z =  m_OriginPos.z;
		
		transform.position = tempPos;		
	}
}
