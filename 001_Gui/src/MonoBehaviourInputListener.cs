/*
 * Gives Unity components a do-nothing implementation of InputListener. Every handler returns
 * false, meaning the input is not consumed, and subclasses override only the events they need. The
 * three Handle flags are plain settable properties, and all of them start as false.
 */
using UnityEngine;

public class MonoBehaviourInputListener : MonoBehaviour, InputListener
{

	private bool handleKeyboardInput = false;
	private bool handleJoystickInput = false;

	#region Implementation of InputListener

	public bool HandleMouseInput {get;set;}

	public bool HandleKeyboardInput{	get{return handleKeyboardInput;}	set{handleKeyboardInput=value;}
	 }

	public bool HandleJoystickAxesInput{get;set;}

	public virtual bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		return false;
	}

	public virtual bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		return false;
	}

	public virtual void OnMouseMove(float2 mousePosition)
	{
	}

	public virtual bool OnMouseScrollDown()
	{
		return false;
	}

	public virtual bool OnMouseScrollUp()
	{
		return false;
	}

	#endregion

	#region Implementation of InputListener

	/// <summary>
	/// Keyboard handlers receive the bound Action along with the raw key.
	/// </summary>
	public virtual bool OnKeyDown(KeyCode keyboardKey, Action action)
	{
		return false;
	}

	public virtual bool OnKeyUp(KeyCode keyboardKey, Action action)
	{
		return false;
	}

	public virtual bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action,
		float magnitude, float delta, bool isAxisInverted)
	{
		return false;
	}

	#endregion
}
