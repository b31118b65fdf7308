/*
 * A checkbox built on GUIButtonNew that uses IsPressed as its checked state, so the pressed
 * texture shows while it is checked. A press is only recorded in wasMouseDown. A left-button
 * release inside the bounds then flips the state, plays the press sound, runs Handler and returns
 * true. Its own mouse handlers do not test HandleMouseInput, but Contains still does.
 */
using UnityEngine;

	public class GUICheckBox : GUIButtonNew
	{		
        public GUICheckBox()
        { }

        public GUICheckBox(string text)
            : base(text)
        { }
		
		public GUICheckBox(string normal, string over, string pressed)
            : base(normal, over, pressed)
        { }

		public GUICheckBox (string text, string normal, string over, string pressed) : base (text, normal, over, pressed) 
        {
		
	    }		

        public GUICheckBox(BsgoEditor.GUIEditor.JButton button)
            : base(button)
        { }

        public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
        {
            // IsPressed is left alone on press, so the checked look changes only when the button
            // is released.
            wasMouseDown = false;
            if (mouseKey == KeyCode.Mouse0 && Contains(mousePosition))
            {
                wasMouseDown = true;
                return true;
            }

            return false;
        }

        public override void OnMouseMove(float2 mousePosition)
        {
            MouseOver = Contains(mousePosition);
        }

        public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
        {
            if (mouseKey == KeyCode.Mouse0 && wasMouseDown)
            {
                wasMouseDown = false;
                if (Contains(mousePosition))
                {
                    // The field is flipped directly, so an override of the IsPressed setter is not
                    // called.
                    isPressed = !isPressed;
                    if (PressSound != null)
                    {
                        GUISound.Instance.PlayOnce(PressSound);
                    }
                    
                    if (this.Handler != null)
                    {
                        this.Handler();
                    }

                    return true;
                }
            }


            return false;
        }
	}
