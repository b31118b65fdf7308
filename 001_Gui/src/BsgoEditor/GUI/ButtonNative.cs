/*
 * Wraps Unity's immediate-mode GUI.Button, so each Draw both renders the button and, on the frame
 * Unity reports a click, fires OnClick, always passing KeyCode.Mouse0.
 */
using UnityEngine;

namespace BsgoEditor.GUI
{
    public class ButtonNative : ElementBase
    {
        public System.Action<KeyCode> OnClick;
		string text;
		
		public ButtonNative(string text) : base(100, 20)
		{
			this.text = text;
			SizeType = SizeTypes.HJustified;
		}
		
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

        public override void Draw()
        {
            bool click = UnityEngine.GUI.Button(AbsoluteRect, text);
            if (click)
            {
                if (OnClick != null)
                {
                    OnClick(KeyCode.Mouse0);
                }
            }

            base.Draw();
        }
	}
}
