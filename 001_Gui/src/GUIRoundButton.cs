/*
 * A GUIButtonNew whose hit test is a circle. A point counts as inside only when its distance from
 * the rect's absolute position is less than Radius; with the default of 12, a point 10 pixels away
 * hits. The label area is not part of the hit test.
 */
using UnityEngine;


	internal class GUIRoundButton : GUIButtonNew
	{
		
		public float Radius = 12f;

        public GUIRoundButton(BsgoEditor.GUIEditor.JButton desc) : base(desc) 
        {
			
		}

		public GUIRoundButton (Texture2D normal, Texture2D over, Texture2D pressed, SmartRect parent) : base (normal, over, pressed,parent) 
        {
			
		}
		
		public override bool Contains (float2 point) 
        {
            if (!HandleMouseInput)
            {
                return false;
            }
			return (point - SmartRect.AbsPosition).magnitude < Radius;
		}

	}
