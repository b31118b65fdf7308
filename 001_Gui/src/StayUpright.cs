/*
 * Keeps the object's forward direction each frame but removes roll, so its top stays toward world
 * up after other scripts' Update.
 */
using UnityEngine;
using Bigpoint.Core.Mvc.Messaging;

public class StayUpright : MonoBehaviour
{
	private Transform tform;

	private void Awake()
	{
		this.tform = this.transform;
	}

	// Following function is called after Update()
	private void LateUpdate()
	{
		this.tform.rotation = Quaternion.LookRotation(this.tform.forward, Vector3.up);
	}
}
