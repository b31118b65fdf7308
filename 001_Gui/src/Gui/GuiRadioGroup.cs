/*
 * Lays out a horizontal row of radio options of which at most one is pressed. Each RadioElement
 * pairs a toggle image with a label, and on mouse up it calls back into the group's SelectButton.
 * SelectButton releases the previous element, presses the new one and invokes the action stored
 * for it in dic. Selecting by index, by text, by element or by neighbour all ends in SelectButton.
 */
using System.Collections.Generic;
using Gui;
using Action = System.Action;
using Debug = UnityEngine.Debug;
using System;


namespace Gui
{
	/// <summary>
	/// Group of buttons: QueueHorizontal
	/// </summary>
	public class GuiRadioGroup : QueueHorizontal
	{
		public class RadioElement : QueueHorizontal
		{
			/// <summary>
			/// Set to the group's SelectButton by AddTab; called before the base handler on each
			/// mouse up.
			/// </summary>
			Action<RadioElement> Action;
			readonly UnityEngine.Texture2D normal = ResourceLoader.Load<UnityEngine.Texture2D>("GUI/Common/Buttons/visualtoggle_normal");
			readonly UnityEngine.Texture2D over = ResourceLoader.Load<UnityEngine.Texture2D>("GUI/Common/Buttons/visualtoggle_over");
			readonly UnityEngine.Texture2D pressed = ResourceLoader.Load<UnityEngine.Texture2D>("GUI/Common/Buttons/visualtoggle_pressed");
			readonly GuiImage image = new GuiImage();
			readonly GuiLabel text = new GuiLabel(Gui.Options.FontBGM_BT, 16);
			private bool isPressed;

			public RadioElement(string title, Action<RadioElement> action)
			{
				Action = action;
				image.Texture = normal;
				AddChild(image);
				text.Text = title;
				AddChild(text, Align.MiddleLeft, new UnityEngine.Vector2(image.SizeX + 10, 0));
				IsPressed = false;
			}

			public string Text
			{
				get { return text.Text; }
				set
				{
					text.Text = value;
					ForceReposition();
				}
			}

			/// <summary>
			/// Width is the label's x, plus its width, plus a 10 margin; height is the image's. A
			/// label at x 42 that is 80 wide gives a width of 132.
			/// </summary>
			public override void Reposition()
			{
				base.Reposition();
				Size = new UnityEngine.Vector2(text.PositionNormalX + text.SizeX + 10, image.SizeY);
			}

			public override void MouseEnter(float2 position, float2 previousPosition)
			{
				base.MouseEnter(position, previousPosition);
				// A pressed element keeps its pressed look on hover; MouseLeave restores the look
				// through UpdateSelection.
				if (!IsPressed)
				{
					image.Texture = over;
					text.NormalColor = Gui.Options.NormalColor;
				}
			}

			public override void MouseLeave(float2 position, float2 previousPosition)
			{
				base.MouseLeave(position, previousPosition);
				UpdateSelection();
			}

			public override bool MouseUp(float2 position, UnityEngine.KeyCode key)
			{
				if (Action != null)
				{
					Action(this);
				}
				return base.MouseUp(position, key);
			}

			public bool IsPressed
			{
				get { return isPressed; }
				set
				{
					isPressed = value;
					UpdateSelection();
				}
			}

			/// <summary>
			/// Pressed elements show the pressed texture with NormalColor text; unpressed ones show
			/// the normal texture with OverColor text.
			/// </summary>
			private void UpdateSelection()
			{
				image.Texture = isPressed ? pressed : normal;
				text.NormalColor = isPressed ? Gui.Options.NormalColor : Gui.Options.OverColor;
			}
		}

		/// <summary>
		/// Maps each element added by AddTab to its action. SelectButton indexes this map, so
		/// selecting an element that was not added through AddTab throws KeyNotFoundException.
		/// </summary>
		readonly Dictionary<RadioElement, AnonymousDelegate> dic = new Dictionary<RadioElement, AnonymousDelegate>();
		private RadioElement selected;

		public GuiRadioGroup()
		{
			ContainerAutoSize = true;
		}

		public RadioElement AddTab(string name, AnonymousDelegate action)
		{
			var button = new RadioElement(name, SelectButton);
			AddChild(button);
			dic.Add(button, action);
			return button;
		}

		public void SelectIndex(int index)
		{
			var e = Children[index] as RadioElement;
			SelectButton(e);
		}

		public void SelectButtonWithText(string name)
		{
			foreach (var element in Children)
			{
				var txt = element as RadioElement;
				if (txt != null && txt.Text == name)
				{
					SelectButton(element as RadioElement);
					return;
				}
			}
		}

		public void Select(GuiElementBase el)
		{
			var button = el as RadioElement;
			if (button == null)
			{
				throw new Exception("Wrong element in tabs requested.");
			}
			SelectButton(button);
		}

		/// <summary>
		/// With nothing selected, IndexOf gives -1, so the first element is chosen. On the last
		/// element the index is clamped to it, and SelectButton returns early.
		/// </summary>
		public void SelectNext()
		{
			var list = new List<GuiElementBase>(Children);
			int index = list.IndexOf(selected) + 1;
			var e = (index >= list.Count ? list[list.Count - 1] : list[index]) as RadioElement;
			SelectButton(e);
		}

		/// <summary>
		/// With nothing selected, or on the first element, the index falls below 0 and the first
		/// element is chosen.
		/// </summary>
		public void SelectPrevious()
		{
			var list = new List<GuiElementBase>(Children);
			int index = list.IndexOf(selected) - 1;
			var e = (index < 0 ? list[0] : list[index]) as RadioElement;
			SelectButton(e);
		}

		/// <summary>
		/// Reselecting the current element does nothing, so its action does not run twice.
		/// Otherwise the old element is released before the new one is pressed and its action
		/// invoked.
		/// </summary>
		public void SelectButton(RadioElement button)
		{
			if (selected == button)
			{
				//selecting the same button so why bother
				return;
			}
			if (selected != null)
			{
				selected.IsPressed = false;
			}
			selected = button;
			selected.IsPressed = true;
			AnonymousDelegate action = dic[selected];
			if (action != null)
			{
				action.Invoke();
			}
		}

		public RadioElement GetSelected()
		{
			return selected;
		}

		public int GetSelectedIndex()
		{
			return selected == null ? -1 : Children.IndexOf(selected);
		}

		public string GetSelectedText()
		{
			return selected == null ? null : selected.Text;
		}

	}
}
