/*
 * Draws a horizontal progress bar from three colored boxes, back to front: an outer border, an
 * inner box inset by borderWidth, and a fill inset further by freeSpaceWidth whose width is scaled
 * by Progress. Setters that change the geometry call ForceReposition, which also forwards to the
 * three boxes, and Reposition recomputes the boxes' sizes from the current Size.
 */
using System;
using UnityEngine;

namespace Gui
{
    public class GuiHealthbar : GuiElementBase
    {
        private GuiColoredBox healthbarBorder;
        private GuiColoredBox healthbarBorder2;
        private GuiColoredBox healthbar;
        private float progress;

        private float borderWidth = 1f;

        private float freeSpaceWidth = 1f;

        /// <summary>
        /// The default size is 30x7. The border box uses GuiColoredBox's default color, and the
        /// inner box is black.
        /// </summary>
        public GuiHealthbar() : base(Vector2.zero, new Vector2(30, 7))
        {
            healthbarBorder = new GuiColoredBox();
            healthbarBorder.Parent = this;
            healthbarBorder2 = new GuiColoredBox(Color.black);
            healthbarBorder2.Parent = this;
            healthbar = new GuiColoredBox(Options.ProgressBarColor);
            healthbar.Parent = this;
        }

        /// <summary>
        /// The progess of the heathbar from [0, 1]
        /// </summary>
        [Gui2Editor]
        public float Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                // Values outside 0 to 1 are clamped, so 1.5 becomes 1 and -0.2 becomes 0.
                progress = Mathf.Clamp(progress, 0, 1);
                ForceReposition();
            }
        }

        [Gui2Editor]
        public Color Color
        {
            get { return healthbar.Color; }
            set { healthbar.Color = value; }
        }

        [Gui2Editor]
        public Color ColorBorder
        {
            get { return healthbarBorder.Color; }
            set 
            {
                healthbarBorder.Color = value;                
            }
        }

        [Gui2Editor]
        public Color ColorInner
        {
            get
            {
                return healthbarBorder2.Color;
            }
            set 
            {
                healthbarBorder2.Color = value;                
            }
        }

        /// <summary>
        /// the width of the border
        /// </summary>
        [Gui2Editor]
        public float BorderWidth
        {
            get { return borderWidth; }
            set 
            {
                borderWidth = value;
                ForceReposition();
            }
        }

        /// <summary>
        /// the space between the border and the inner content (like progressbar or fillup status)
        /// </summary>
        [Gui2Editor]
        public float FreeSpaceWidth
        {
            get { return freeSpaceWidth; }
            set 
            {
                freeSpaceWidth = value;
                ForceReposition();
            }
        }

        public override void Draw()
        {
            base.Draw();

            healthbarBorder.Draw();
            healthbarBorder2.Draw();
            healthbar.Draw();
        }

        public override void ForceReposition()
        {
            base.ForceReposition();
            healthbarBorder.ForceReposition();
            healthbarBorder2.ForceReposition();
            healthbar.ForceReposition();
        }

        /// <summary>
        /// Example with the default 30x7 size, a border of 1 and a free space of 1: the inner box
        /// is 28x5 at (1,1), and the fill is 26*progress wide and 3 high at (2,2). A progress of
        /// 0.5 therefore gives a fill 13 wide.
        /// </summary>
        public override void Reposition()
        {
            base.Reposition();
            healthbarBorder.Size = Size;
            float sizeX = Size.x;
            float sizeY = Size.y;
            healthbarBorder2.Size = new Vector2(sizeX - borderWidth * 2, sizeY - borderWidth * 2);
            healthbarBorder2.Position = new Vector2(borderWidth, borderWidth);
            healthbar.Size = new Vector2(progress * (sizeX - borderWidth * 2 - freeSpaceWidth * 2), sizeY - borderWidth * 2 - freeSpaceWidth * 2);
            healthbar.Position = new Vector2(borderWidth + freeSpaceWidth, borderWidth + freeSpaceWidth);
        }
    }
}
