using UnityEngine;

namespace Gui.DamageWindow
{
    /// <summary>
    /// Body of the repair window: the ship's paperdoll with its systems and the button to scrap the
    /// ship on the left and, on the right, the hold or the locker as a scrolling list of repair
    /// slots (the tabs above pick which one is shown). Each list grows to one slot per item in the
    /// hold or the locker.
    /// </summary>
    public class DWMainWindow : GuiDialog
    {
        public readonly GuiPanelVerticalScroll listHold = new GuiPanelVerticalScroll();
        public readonly GuiPanelVerticalScroll listLocker = new GuiPanelVerticalScroll();
        private readonly DWPaperdoll paperdoll = new DWPaperdoll();
        private readonly GuiButton scrap = new GuiButton("%$bgo.etc.scrap_and_replace%");

        public DWMainWindow()
        {
            Size = new Vector2(760f, 480f);
            AddChild(paperdoll, Align.UpLeft, new Vector2(20f, 40f));
            listHold.Size = listLocker.Size = new Vector2(360f, SizeY - 60f);
            AddChild(listHold, Align.UpRight, new Vector2(-20f, 40f));
            AddChild(listLocker, Align.UpRight, new Vector2(-20f, 40f));
            listLocker.IsRendered = false;
            scrap.Pressed = delegate
            {
                DWEnvironment environment = GetEnvironment<DWEnvironment>();
                environment.baseDialog.ShowModalDialog(new ScrapDialog(environment.me.ActiveShip));
            };
            AddChild(scrap, Align.DownLeft, new Vector2(20f, -15f));
        }

        public override void PeriodicUpdate()
        {
            if (Game.Me != null)
            {
                for (int i = listHold.Children.Count; i < Game.Me.Hold.Count; i++)
                {
                    listHold.AddChild(new DWSlot(i));
                }
                for (int i = listLocker.Children.Count; i < Game.Me.Locker.Count; i++)
                {
                    listLocker.AddChild(new DWSlot(i) { Items = Game.Me.Locker });
                }
            }
            base.PeriodicUpdate();
        }
    }
}
