using Gui;
using UnityEngine;

// The player's own window with one tab each for the pilot log, the inventory (hold and locker),
// skills, mail and friend invites, plus the restock tab while in space. Closing runs HandlerClose
// when one is set (a room dialog waiting for the window), else hides the window. The bound keys
// of its tabs open the window on that tab, or close it when it shows that tab already.
public class GUICharacterStatusWindow : GuiPanel
{
    private readonly bool inSpace;
    private readonly GuiTabs tabs = new GuiTabs();
    private readonly GuiPanel pilotLog = new GuiPanel();
    private readonly Gui.DamageWindow.DWWindow inventory = new Gui.DamageWindow.DWWindow();
    private readonly SkillBuyPanel skills = new SkillBuyPanel();
    private readonly GuiMail mail = new GuiMail();
    private readonly GuiFriendInvites friendInvite = new GuiFriendInvites();
    private PlayerInfo playerInfo;

    public AnonymousDelegate HandlerClose;

    public GUICharacterStatusWindow(bool inSpace)
    {
        this.inSpace = inSpace;
        IsRendered = false;
        Align = Align.MiddleCenter;

        inventory.IsRendered = true;
        tabs.AddTab("%$bgo.character_status.pilot_log%", pilotLog);
        tabs.AddTab("%$bgo.character_status.inventory%", inventory);
        tabs.AddTab("%$bgo.character_status.skills%", skills);
        tabs.AddTab("%$bgo.character_status.mail%", mail);
        tabs.AddTab("%$bgo.character_status.friends%", friendInvite);
        AddChild(tabs);

        // Sized as the inventory window is: the tab strip over the largest tab, each tab shown
        // from the top left under the strip, and the pilot log as large as the others.
        float width = 0f, height = 0f;
        foreach (GuiElementBase content in new GuiElementBase[] { inventory, skills, mail, friendInvite })
        {
            width = Mathf.Max(width, content.SizeX);
            height = Mathf.Max(height, content.SizeY);
        }
        pilotLog.Size = new Vector2(width, height);
        tabs.PlacePanel = content =>
        {
            content.Align = Align.UpLeft;
            content.Position = new Vector2(0f, tabs.SizeY + 10f);
        };
        Size = new Vector2(width, tabs.SizeY + 10f + height);

        GuiButton close = new GuiButton("%$bgo.common.close%");
        close.Pressed = Close;
        AddChild(close, Align.DownRight);
        AddChild(new Gui.Timer(1f));

        RegisterHotKey(Action.ToggleWindowPilotLog, () => Toggle(pilotLog, OpenPilotLog));
        RegisterHotKey(Action.ToggleWindowInventory, () => Toggle(inventory, OpenInventory));
        RegisterHotKey(Action.ToggleWindowSkills, () => Toggle(skills, () => Open(skills)));
        RegisterHotKey(Action.ToggleWindowInFlightSupply, () => Toggle(inventory, OpenRestock));
    }

    public override bool IsBigWindow
    {
        get { return true; }
    }

    public void OpenPilotLog()
    {
        Player me = Game.Players.GetPlayer(Game.Me.ServerID);
        if (playerInfo == null && me != null)
        {
            playerInfo = new PlayerInfo(me);
            playerInfo.OnClose = Close;
            pilotLog.AddChild(playerInfo);
        }
        Open(pilotLog);
    }

    public void OpenInventory()
    {
        Open(inventory);
    }

    // The hold is restocked from the same inventory view; only possible in flight.
    public void OpenRestock()
    {
        if (!inSpace)
        {
            UnityEngine.Debug.LogWarning("Restock is only available in space");
            return;
        }
        Open(inventory);
    }

    public void OpenMail()
    {
        Open(mail);
    }

    public void OpenFriendInvite()
    {
        Open(friendInvite);
    }

    public void UpdateAvatar(AvatarDescription description)
    {
        // The pilot log builds its avatar view once, so a new look needs a new log.
        if (playerInfo != null)
        {
            pilotLog.RemoveChild(playerInfo);
            playerInfo = null;
            if (IsRendered && tabs.GetSelectedContent() == pilotLog)
            {
                OpenPilotLog();
            }
        }
    }

    private void Toggle(GuiElementBase content, AnonymousDelegate open)
    {
        if (IsRendered && tabs.GetSelectedContent() == content)
        {
            Close();
            return;
        }
        open();
    }

    private void Open(GuiElementBase content)
    {
        tabs.SelectByContent(content);
        IsRendered = true;
    }

    private void Close()
    {
        if (HandlerClose != null)
        {
            HandlerClose();
            return;
        }
        IsRendered = false;
    }
}
