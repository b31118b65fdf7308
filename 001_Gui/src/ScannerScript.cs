/*
 * Every frame, keeps this object on the line from ScannedObject toward ScanningObject, Distance
 * units away from ScannedObject.
 */
using UnityEngine;

public class ScannerScript : MonoBehaviour
{
	public Transform ScannedObject;
	public SpaceObject ScanningObject;
	public float Distance;
	private bool doneOnce=false;
	
	void Update ()
	{
		if(null != ScannedObject && ScanningObject != null)
		{
			Vector3 direction = (ScanningObject.Position - ScannedObject.position).normalized;
			gameObject.transform.position = ScannedObject.position + (direction * Distance);
		}
		else if (doneOnce==false)
		{
			// Logs only the first time either reference is missing; the flag is never reset.
			Debug.Log("ScannedObject = null : " + (null==ScannedObject) + " ScanningObject = null : " + (null==ScanningObject) + " this is a problem in ScanningScript:Update()");
			doneOnce = true;
		}
	}
}
