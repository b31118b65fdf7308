/*
 * Owns the HUD system button window and shows, hides and updates it in response to game messages.
 * UiCreated creates the window, hidden, under the HUD canvas. Most other handlers use the field
 * without a null check, so that message has to come first. A level start shows the window and, in
 * space levels, registers it with the combat GUI.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;
using IMessage = Bigpoint.Core.Mvc.Messaging.IMessage<Message>;

public class SystemButtonMediator : View<Message>
{
    public const string NAME = "SystemButtonMediator";

    private SystemButtonWindow systemButtons;

    public SystemButtonMediator()
        : base("SystemButtonMediator")
    { }

    public SystemButtonWindow SystemButtons
    {
        get { return systemButtons; }
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.UiCreated);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.GuiToggleHubMenuVisibility);
        AddMessageInterest(Message.SettingChangedMuteSound);
        AddMessageInterest(Message.SimplifyTutorialUi);
        AddMessageInterest(Message.LevelStarted);
        AddMessageInterest(Message.RecheckSystemButtons);
        AddMessageInterest(Message.PlayerFactionReply);
        AddMessageInterest(Message.ZoneDataUpdated);
    }

    public override void ReceiveMessage(IMessage message)
    {
        switch (message.Id)
        {
            case Message.UiCreated:
                CreateSystemButtons();
                break;
            case Message.LoadNewLevel:
                // The window is hidden while loading; LevelStarted shows it again for in-game
                // levels.
                SystemButtons.IsRendered = false;
                break;
            case Message.GuiToggleHubMenuVisibility:
                bool showSystemButtons = (bool)message.Data;
                SystemButtons.IsRendered = showSystemButtons;
                break;
            case Message.LevelStarted:
                GameLevel level = (GameLevel)message.Data;
                // Levels that are not in-game return early and leave the window hidden.
                if (!level.IsIngameLevel)
                    return;

                if (level.LevelType == GameLevelType.SpaceLevel)
                {
                    FacadeFactory.GetInstance().SendMessage(Message.AddToCombatGui, systemButtons);
                }
                systemButtons.IsRendered = true;
                break;
            case Message.SettingChangedMuteSound:
                bool isMuted = (bool)message.Data;
                systemButtons.SetMuteState(isMuted);
                break;
            case Message.SimplifyTutorialUi:
                // Goes through the GUI manager's SystemButtons reference rather than the field.
                Game.GUIManager.SystemButtons.SwitchToTutorialView();
                break;
            case Message.PlayerFactionReply:
                systemButtons.ReloadLanguageData();
                break;
            case Message.RecheckSystemButtons:
                if (SystemButtons != null && GameLevel.Instance != null)
                {
                    // The current level adjusts the buttons before Init runs on them; both steps
                    // are skipped when the window or the level is missing.
                    GameLevel.Instance.CheckSystemButtons(SystemButtons);
                    systemButtons.Init();
                }
                break;
            case Message.ZoneDataUpdated:
                CheckZoneBrowserButtonBlinking((List<ZoneData>) message.Data);
                break;
        }
    }

    private void CheckZoneBrowserButtonBlinking(List<ZoneData> zones)
    {
        if (systemButtons == null)
        {
            return;
        }

        // Any zone that is not a never-ending ZoneActive turns blinking on and ends the loop; for
        // example, [never-ending, other] triggers on the second entry. An empty list, or one
        // holding only never-ending zones, changes nothing, and blinking is never turned off here.
        for (int i = 0; i < zones.Count; i++)
        {
            ZoneActive zoneActive = zones[i] as ZoneActive;
            if (zoneActive != null && zoneActive.IsNeverEnding)
            {
                continue;
            }
          
            systemButtons.EnableZonesBrowserBlink(true);
            break;
        }
    }

    private void CreateSystemButtons()
    {
        systemButtons = UguiTools.CreateChild<SystemButtonWindow>("SystemButtons", UguiTools.GetCanvas(BsgoCanvas.Hud).transform);
        // Created hidden until a level start or a hub menu visibility message shows it.
        systemButtons.IsRendered = false;
    }

}
