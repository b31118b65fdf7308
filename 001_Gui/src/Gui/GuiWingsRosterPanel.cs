using System.Collections.Generic;
using BsgoEditor.GUIEditor;

namespace Gui
{
    // The roster tab of the wing window: one line per wing member with name, rank, level and
    // whether the member is online, refreshed every periodic update.
    public class GuiWingsRosterPanel : GuiPanel
    {
        private readonly GuiPanelVerticalScroll list = new GuiPanelVerticalScroll();

        public GuiWingsRosterPanel(JWingsRosterPanel json) : base(json)
        {
            list.Size = Size;
            list.AutoSizeChildren = true;
            AddChild(list);
        }

        public override void PeriodicUpdate()
        {
            base.PeriodicUpdate();
            if (!IsRendered || Game.Me == null)
            {
                return;
            }
            list.RemoveAll(new List<GuiElementBase>(list.Children));
            foreach (Player player in Game.Me.Guild.Players)
            {
                string online = player.Online ? "%$bgo.common.online%" : "%$bgo.common.offline%";
                list.AddChild(new GuiLabel(player.Name + "  " + Tools.FormatWingRole(player.GuildRole) + "  " + player.Level + "  " + online));
            }
        }
    }
}
