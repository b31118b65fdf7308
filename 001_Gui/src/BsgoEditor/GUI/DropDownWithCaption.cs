/*
 * Lays out a caption label with a drop-down to its right, and the drop-down fills whatever width
 * the caption leaves.
 */
using UnityEngine;
using BsgoEditor;

namespace BsgoEditor.GUI
{
	public class DropDownWithCaption : ElementBase
	{
		private Label caption = new Label(string.Empty);
		public DropDown dropDown = new DropDown();
		
		public DropDownWithCaption() : base(20, 100)
		{
			SizeType = SizeTypes.HJustified;
			AddChild(caption);
			AddChild(dropDown);
			Caption = string.Empty;
		}

		public string Caption
		{
			get { return caption.GetText(); }
			set
			{
				caption.SetText(value);
				MarkCrude();	// recalculate position and size
			}
		}

		protected override void RecalculateCache()
		{
			base.RecalculateCache ();

			// Centres the caption on one item row, for example 20 / 2 - 14 / 2 = 3; a 200-wide
			// element with a 60-wide caption leaves 140 for the drop-down.
			caption.Position = new float2(0, dropDown.HeightPerItem / 2 - caption.Size.y / 2);
			dropDown.Position = new float2(caption.Size.x, 0);
			dropDown.Size = new float2(Size.x - caption.Size.x, dropDown.Size.y);
		}
	}
}
