/*
 * Builds a fixed 400 by 120 panel, centred, with a localized greeting label near the top and an OK
 * button near the bottom that unregisters the panel as a game dialog.
 */
using Gui;
using UnityEngine;

// The welcome shown on entering a tournament sector; OK closes it.
public class GuiTournamentSectorGreeting : GuiPanel
{
    public GuiTournamentSectorGreeting()
    {
        Align = Align.MiddleCenter;
        Size = new Vector2(400, 120);
        AddChild(new GuiLabel("%$bgo.tournament.sector_greeting%", Options.FontBGM_BT, 14), Align.UpCenter, new Vector2(0, 20));
        GuiButton ok = new GuiButton("%$bgo.common.ok%");
        ok.Size = new Vector2(100, 24);
        // The lambda captures this instance, so pressing OK unregisters exactly this panel.
        ok.Pressed = () => Game.UnregisterDialog(this);
        AddChild(ok, Align.DownCenter, new Vector2(0, -15));
    }
}
