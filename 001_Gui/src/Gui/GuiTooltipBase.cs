/*
 * Sets up a dialog as a tooltip with a nine-sliced background, no close button and the background
 * image's size, and places it against the mouse while keeping it on screen.
 */
using UnityEngine;

namespace Gui
{
    public class GuiTooltipBase : GuiDialog
    {
        public GuiTooltipBase()
        {
            m_backgroundImage.Texture = ResourceLoader.Load<Texture2D>("GUI/Gui2/tooltip");
            m_backgroundImage.NineSliceEdge = new Rect(9, 9, 9, 9);

            CloseButton.IsRendered = false;

            Size = m_backgroundImage.Size;
        }

        public virtual Vector2 MousePosition
        {
            set
            {
                Position = value;
                // Moves the tooltip up by its height so it sits above the cursor, then clamps it:
                // a screen 1920 wide with SizeX 300 turns x 1800 into 1610.
                PositionY -= SizeY;
                if (PositionX + SizeX > Screen.width)
                {
                    PositionX = Screen.width - SizeX - 10;
                }
                if (PositionY < 0)
                {
                    PositionY = 10;
                }
            }
        }

        public virtual bool CanShowTooltip()
        {
            return true;
        }
    }
}
