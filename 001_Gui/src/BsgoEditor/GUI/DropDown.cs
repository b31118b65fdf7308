/*
 * A drop-down built from Unity's immediate-mode controls. When closed, it shows the selected case
 * as a button, and a click grows it into a two-column selection grid. Picking a different case
 * stores it, collapses the element back to one row and raises onChanged. A mouse position outside
 * the element when focus leaves also collapses it.
 */
using UnityEngine;
using System;
using System.Linq;
using BsgoEditor;
using BsgoEditor.GUI;


namespace BsgoEditor.GUI
{
	public class DropDown : ElementBase
	{
		public enum State {
			normal,
			open
		}
		
		public delegate void OnChanged(int i, string text);
		public OnChanged onChanged;
		public uint HeightPerItem = 20;
		
		private int selected = 0;
        private GUIStyle style = new GUIStyle();

		public State state = State.normal;
		string[] cases = new string[]{string.Empty};
		
		public DropDown()
			: this(new string[] {string.Empty})
		{
			
		}

		public DropDown(string[] cases)
			: base(100, 20)
		{
            style.normal.textColor = Color.white;
			this.cases = cases;
		}
		
		
		public int Selected
		{
			get { return selected; }
			set { selected = value; }
		}
		
		public string SelectedText
		{
			get { return cases[selected]; }
			set { selected = (int)Array.IndexOf(cases, value); }
		}

		public string[] Cases
		{
			get { return cases; }
			// Replacing the list also resets the selection to the first case.
			set { cases = value; selected = 0; }
		}
		
		public override void Draw()
		{
            if (state == State.normal)
            {
                bool click = UnityEngine.GUI.Button(AbsoluteRect, cases[selected]);
                if (click)
                {

                    // Two cases share each row, so the height is HeightPerItem times the case
                    // count, halved in integer math: 4 cases at 20 each give 80 / 2 = 40, which is
                    // two rows.
                    Size = new float2(Size.x, ((int)HeightPerItem * cases.Length) / 2);

                    state = State.open;
                }
            }
            else if (state == State.open)
            {
                int sel = UnityEngine.GUI.SelectionGrid(AbsoluteRect, selected, cases, 2);
                // Clicking the case that is already selected changes nothing, and the grid stays
                // open.
                if (sel != selected)
                {
                    selected = sel;
                    Collapse();

                    if (onChanged != null)
                    {
                        onChanged(selected, cases[selected]);
                    }
                }
            }
			
			base.Draw();
		}

		void Collapse()
		{
			state = State.normal;
			Size = new float2(Size.x, HeightPerItem);
		}


        public override void OnFocusLeave(KeyCode key, float2 position)
        {
            base.OnFocusLeave(key, position);

            if (!AbsoluteRect.Contains(new Vector2(position.x, position.y)))
            {
                Collapse();
            }
        }
	}
}
