/*
 * Each frame, turns this object to face the main camera when one exists.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	
	void Update () 
	{
		if(Camera.main)
		{
			transform.LookAt(Camera.main.transform);
		}
	}
}
