using System;
using UnityEngine;

/**
 * base behaviour for attaching an debug infobox to a gameobject
 * set "debugSkin" and "windowID" and call "SetSize" in the inherited subclasses start-function
 * fill the "WindowFunc" to add custom gui
 */
public class DebugBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	//singleton-ish behaviour but with accessible instance
	protected static T instance = null;

	//custom window tittle
	protected string tittle;

	//window ids for different debug windows
	protected int windowID;

	//the window bounds
	protected Rect windowRect = new Rect(0, 0, 200, 200);

	// Set to true, to activate debug resize and allows for minimum size of 50x50
	protected bool resizable = true;

	//custom debug skin
	protected GUISkin DebugSkin;

	//for resizing
	int resizeType; // 0 - 15

	//sets gameobject name
	protected virtual void Awake()
	{
		// Each T gets its own static instance, so the type name doubles as a unique object name
		// and the default window title.
		gameObject.name = typeof(T).ToString();
		this.tittle = gameObject.name;
	}

	protected void SetSize(float width, float height)
	{
		// Centres the window, e.g. 400x300 on a 1920x1080 screen starts at (760, 390).
		windowRect = new Rect((Screen.width - width) / 2f,
													(Screen.height - height) / 2f, width, height);
	}

	//shows the windows
	void OnGUI()
	{
		if (DebugSkin == null)
		{
			DebugSkin = BgoDebug.LoadDebugSkin();
		}
		GUI.skin = DebugSkin;
		// GUI.Window returns the dragged or resized rect, so it must be stored back or the window
		// snaps to its old place.
		windowRect = GUI.Window(windowID, this.windowRect, this.WindowFunc, tittle);

		// Reset so other OnGUI code does not draw with the debug skin.
		GUI.skin = null;
	}

	void WindowFunc(int windowID)
	{
		// close button
		GUILayout.BeginArea(new Rect(windowRect.width - 18, 0, 18, 18));
		GUI.color = Color.white;
		if (GUILayout.Button("X"))
		{
			Close();
		}
		GUILayout.EndArea();

		//proceed with custom gui
		this.WindowFunc();

		// Resize runs before DragWindow so that a border click it consumes never starts a drag.
		Resize();
		GUI.DragWindow(new Rect(0, 0, windowRect.width, windowRect.height));
	}

	void Resize()
	{
		if (!resizable || !Event.current.isMouse || Event.current.button != 0)
			return;

		float newMouseX = Event.current.mousePosition.x;
		float newMouseY = Event.current.mousePosition.y;

		//calc action ... left/top/right/bottom border where clicked
		if (Event.current.type == EventType.MouseDown)
		{			
			this.resizeType = 0;
			// resizeType is a bit mask: 1 left, 2 top, 4 right, 8 bottom, so a corner sets two
			// bits, e.g. bottom right is 12.
			if (0<newMouseX && newMouseX<10) resizeType |=1;
			if (0<newMouseY && newMouseY<5) resizeType |=2;
			if (windowRect.width - 10 < newMouseX && newMouseX < windowRect.width) resizeType |=4;
			if (windowRect.height - 10< newMouseY && newMouseY < windowRect.height) resizeType |=8;
			
			if ( resizeType != 0 ) Event.current.Use();
		}

		//resize
		else if (Event.current.type == EventType.MouseDrag)
		{
			float dy = Event.current.delta.y;
			float dx = Event.current.delta.x;
			float minSize = 50;

			// Moving the left or top edge shifts the origin and shrinks the size by the same
			// delta, so the opposite edge stays put; a change that would drop to 50 or below is
			// ignored.
			if ((resizeType & 1) != 0 && windowRect.width - dx > minSize) { windowRect.x += dx; windowRect.width -= dx; }
			if ((resizeType & 2) != 0 && windowRect.height - dy > minSize) { windowRect.y += dy; windowRect.height -= dy; }
			if ((resizeType & 4) != 0 && windowRect.width + dx > minSize) { windowRect.width += dx; }
			if ((resizeType & 8) != 0 && windowRect.height + dy > minSize) { windowRect.height += dy; }
			if ( resizeType != 0 ) Event.current.Use();
		}
		
		//undo resize
		else if (Event.current.type == EventType.MouseUp)
		{
			if ( resizeType != 0 ) Event.current.Use();
			resizeType = 0;
		}
	}
	
	//debug gui code goes here
	protected virtual void WindowFunc()
	{
	}


	//shows the singleton-ish debug gui
	public static void Show()
	{
		// Show is a no-op while an instance exists, so a repeated call never makes a second
		// window.
		if (instance == null)
		{
			GameObject debugScene = new GameObject();
			DontDestroyOnLoad(debugScene);
			instance = debugScene.AddComponent<T>();
		}
	}

	//closes the debug gui
	public static void Close()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	//open/close-toggle the debug gui
	public static void Toggle()
	{
		if (instance == null)
		{
			Show();
		}
		else
		{
			Close();
		}
	}

	//destroy in case of leak
	void OnApplicationQuit()
	{
		// the instance must be destroyed immediately, otherwise it might leak or produce unwanted error log output during restart
		if(instance)
			DestroyImmediate(instance.gameObject);
	}

	/// <summary>
	/// Accepts no argument (show) or one bool; any other form returns false without changing the
	/// window.
	/// </summary>
	public static bool Command(string[] commands)
	{
		bool show;

		if (commands.Length == 0)
		{
			show = true;
		}
		else if (commands.Length == 1)
		{
			if (!Console.ParseBool(commands[0], out show))
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		if (show)
		{
			Show();
		}
		else
		{
			Close();
		}

		return true;
	}
}
