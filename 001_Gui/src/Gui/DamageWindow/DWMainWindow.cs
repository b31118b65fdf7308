using UnityEngine;

namespace Gui.DamageWindow
{
    /// <summary>
    /// Body of the repair window: the ship's paperdoll with its systems on the left and, on the
    /// right, the hold or the locker as a scrolling list of repair slots (the tabs above pick which
    /// one is shown). The hold list grows to one slot per item in the hold.
    /// </summary>
    public class DWMainWindow : GuiDialog
    {
        public readonly GuiPanelVerticalScroll listHold = new GuiPanelVerticalScroll();
        public readonly GuiPanelVerticalScroll listLocker = new GuiPanelVerticalScroll();
        private readonly DWPaperdoll paperdoll = new DWPaperdoll();

        public DWMainWindow()
        {
            Size = new Vector2(760f, 480f);
            AddChild(paperdoll, Align.UpLeft, new Vector2(20f, 40f));
            listHold.Size = listLocker.Size = new Vector2(360f, SizeY - 60f);
            AddChild(listHold, Align.UpRight, new Vector2(-20f, 40f));
            AddChild(listLocker, Align.UpRight, new Vector2(-20f, 40f));
            listLocker.IsRendered = false;
        }

        public override void PeriodicUpdate()
        {
            if (Game.Me != null)
            {
                for (int i = listHold.Children.Count; i < Game.Me.Hold.Count; i++)
                {
                    listHold.AddChild(new DWSlot(i));
                }
            }
            base.PeriodicUpdate();
        }
    }
}
