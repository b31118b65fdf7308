/*
 * Connects Unity input to a tree of ElementBase widgets whose root is a screen-sized element. Each
 * Update polls a fixed set of keys and mouse buttons and turns their held state into single down
 * and up events. Mouse buttons go to the mouse handlers with a top-left-origin position, and other
 * keys go to the key handlers. It then reports mouse moves and updates the tree. Draw reaches
 * UnityEngine.GUI through the elements, so it has to run where Unity allows GUI calls, such as
 * OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BsgoEditor.GUI
{
	public class EditorGUIManager
	{
		private class Key
		{
			/// <summary>
			/// Last state seen for this key. Only a change from it produces one KeyDown or KeyUp
			/// event, so holding a key does not repeat.
			/// </summary>
			public KeyState previousState;
			public KeyCode code;

			public Key(KeyCode code)
			{
				this.code = code;
			}
		}

		float resolutionLastCheckTime;	
		float2 prevMousePosition;
		List<Key> keys = new List<Key>();

		/// <summary>
		/// Root of the tree, sized to the screen. Every component added is its child, so all layout
		/// is relative to the screen.
		/// </summary>
		ElementBase screen = new ElementBase(Screen.width, Screen.height);

		public EditorGUIManager()
		{
			RegisterKeys(keys);
		}

		private void RegisterKeys(List<Key> keys)
		{
			for (uint i = (uint)KeyCode.A; i <= (uint)KeyCode.Z; i++)
			{
				keys.Add(new Key((KeyCode)i));
			}
			for (uint i = (uint)KeyCode.Alpha0; i <= (uint)KeyCode.Alpha9; i++)
			{
				keys.Add(new Key((KeyCode)i));
			}
			keys.Add(new Key(KeyCode.BackQuote));
			keys.Add(new Key(KeyCode.Return));
			keys.Add(new Key(KeyCode.Space));
			// Mouse buttons are polled like keys. KeyDown and KeyUp detect them by their KeyCode
			// range and send them to the mouse handlers instead.
			keys.Add(new Key(KeyCode.Mouse0));
			keys.Add(new Key(KeyCode.Mouse1));
		}

		public void AddComponent(ElementBase component)
		{
			screen.AddChild(component);
		}

		public void SetFocus(ElementBase element)
		{
			screen.SetFocus(element);
		}

		public bool Enabled
		{
			get { return screen.Enabled; }
			set { screen.Enabled = value; }
		}

		public void ChangeResolution()
		{
			screen.Size = new float2(Screen.width, Screen.height);
			resolutionLastCheckTime = Time.time;
		}

		public void Update()
		{
			// The timer only resets when the size changes. Once 0.3 s have passed since the last
			// resize, the size is compared on every frame, and each resize pauses the check for
			// another 0.3 s.
			if (Time.time - resolutionLastCheckTime > 0.3f)
			{
				if (screen.Size.x != Screen.width || screen.Size.y != Screen.height)
				{
					ChangeResolution();
				}
			}
			CheckUserInput();
			screen.Update();
		}

		private readonly float mouseDelta = 0.5f;

		private void CheckUserInput()
		{
			foreach (var key in keys)
			{
				var keyDown = Input.GetKey(key.code);
				if (keyDown && key.previousState == KeyState.Up)
				{
					KeyDown(key.code);
					key.previousState = KeyState.Down;
				}
				else if (!keyDown && key.previousState == KeyState.Down)
				{
					KeyUp(key.code);
					key.previousState = KeyState.Up;
				}
			}
			var mousePos = GetMousePosition();
			// A squared distance above 0.5 means moves under about 0.71 px are ignored. The
			// previous position only advances when an event fires, so slow drags still add up.
			if ((prevMousePosition - mousePos).sqrMagnitude > mouseDelta)
			{
			    screen.OnMouseMove(mousePos, prevMousePosition);
                prevMousePosition = mousePos;
			}
		}

		void KeyDown(KeyCode key)
		{
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse1)
			{
				screen.OnMouseDown(key, GetMousePosition());
			}
			else
			{
				screen.KeyDown(key);
			}
		}

		void KeyUp(KeyCode key)
		{
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse1)
			{
				screen.OnMouseUp(key, GetMousePosition());
			}
			else
			{
				screen.KeyUp(key);
			}

		}

		private float2 GetMousePosition()
		{
			var position = float2.FromV2(Input.mousePosition);
            // Unity reports the mouse from the bottom-left, and GUI rects use the top-left. For
            // example, a height of 1080 and a y of 100 give 980.
            position.y = Screen.height - position.y;
			return position;
		}

		public void Draw()
		{
			if (!screen.Enabled)
			{
				return;
			}
			screen.Draw();
		}

	}
}
