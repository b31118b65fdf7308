/*
 * Base for interactive room objects that tracks whether the object is currently captured;
 * subclasses override the empty hooks.
 */
using UnityEngine;

public class RoomObject : MonoBehaviour {

	protected bool isCaptured;

	public virtual void CaptureObject() {
		isCaptured = true;
	}

	public virtual void EndCaptureObject() {
		isCaptured = false;
	}

	public virtual void RunBehaviour() {}

	public virtual void Update() {}
}
