/*
 * Forwards the ready-to-jump and jump-flash notifications to optional delegates, ignoring either
 * one while it is unset.
 */
using UnityEngine;

public class FTLListener : MonoBehaviour 
{
	public delegate void Action();

	public Action onReadyToJump;
	public Action onJumpFlash;

	private void OnReadyToJump()
	{
		if(onReadyToJump != null)
			onReadyToJump();
	}

	private void OnJumpFlash()
	{
		if (onJumpFlash != null)
			onJumpFlash();
	}
}
