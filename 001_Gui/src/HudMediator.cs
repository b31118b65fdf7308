/*
 * Shows or hides the registered combat HUD elements as a group and turns HUD hotkeys into setting
 * changes. Other views add and remove renderables through the AddToCombatGui and
 * RemoveFromCombatGui messages, and each new entry takes the current CombatGui setting at once.
 * When the loading screen closes, the mediator starts listening for input, applies the combat GUI
 * and FPS settings, then announces LevelUiInstalled. On key up, the toggle actions send a
 * ChangeSettingMessage with the inverted current value and change no visibility directly.
 */
using System;
using System.Collections.Generic;

using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;

using UnityEngine;

public class HudMediator : View<Message>, InputListener
{
	public const string NAME = "HudMediator";

	private SettingsDataProvider settingsDataProvider;

	/// <summary>
	/// Renderables whose visibility follows the combat GUI setting; AddToCombatGui keeps entries
	/// unique.
	/// </summary>
	private List<IGUIRenderable> combatGui;


	public HudMediator() : base(NAME)
	{
		combatGui = new List<IGUIRenderable>();
	}


	public override void OnAfterAttach()
	{
		AddMessageInterest(Message.SettingChangedCameraMode);
		AddMessageInterest(Message.SettingChangedCombatGui);
		AddMessageInterest(Message.LoadingScreenDestroyed);
		AddMessageInterest(Message.SettingChangedShowFps);
		AddMessageInterest(Message.RegisterWindowManager);
		AddMessageInterest(Message.AddToCombatGui);
		AddMessageInterest(Message.RemoveFromCombatGui);
		AddMessageInterest(Message.ApplyCombatGui);
		AddMessageInterest(Message.LoadNewLevel);

		settingsDataProvider = OwnerFacade.FetchDataProvider("SettingsDataProvider") as SettingsDataProvider;
	}


	public override void ReceiveMessage(IMessage<Message> message)
	{
		switch (message.Id)
		{
			case Message.LoadingScreenDestroyed:
			{
				Game.InputDispatcher.AddListener(this);
				// Combat GUI visibility is applied only after input listening starts, and
				// LevelUiInstalled is sent after both.
				ToggleCombatGui(settingsDataProvider.CurrentSettings.CombatGui);
				GuiOutpostProgress.ShowFps = settingsDataProvider.CurrentSettings.ShowFps;
				OwnerFacade.SendMessage(Message.LevelUiInstalled);
				break;
			}

			case Message.SettingChangedCombatGui:
			{
				ToggleCombatGui((bool)message.Data);
				break;
			}

			case Message.SettingChangedShowFps:
			{
				GuiOutpostProgress.ShowFps = (bool)message.Data;
				break;
			}

			case Message.AddToCombatGui:
			{
				IGUIRenderable renderable = (IGUIRenderable)message.Data;
				AddToCombatGui(renderable);
				break;
			}

			case Message.RemoveFromCombatGui:
			{
				IGUIRenderable renderable = (IGUIRenderable)message.Data;
				RemoveFromCombatGui(renderable);
				break;
			}

			case Message.ApplyCombatGui:
			{
				ApplyCombatGui();
				break;
			}

			case Message.LoadNewLevel:
			{
				// Each new level load re-enables targetting through the facade singleton.
				FacadeFactory.GetInstance().SendMessage(Message.EnableTargetting, true);
				break;
			}
		}
	}

	private void AddToCombatGui(IGUIRenderable renderable)
	{
		// Duplicates are ignored, so a repeated registration does not reset the renderable's
		// state.
		if (!combatGui.Contains(renderable))
		{
			combatGui.Add(renderable);

			bool wasShown = settingsDataProvider.CurrentSettings.CombatGui;
			// A new entry takes the current setting at once rather than waiting for the next
			// toggle.
			renderable.IsRendered = wasShown;
		}
	}

	private void ApplyCombatGui()
	{
		bool show = settingsDataProvider.CurrentSettings.CombatGui;
		ToggleCombatGui(show);
	}

	private void RemoveFromCombatGui(IGUIRenderable renderable)
	{
		combatGui.Remove(renderable);
	}

	private void ToggleCombatGui(bool show)
	{
		// With no level loaded, nothing is touched and every renderable keeps its current state.
		if (SpaceLevel.GetLevel() == null)
		{
			return;
		}

		foreach (IGUIRenderable renderable in combatGui)
		{
			// The unread-mail indicator stays hidden while the mailbox is empty, even when show is
			// true.
			if (renderable is GuiMailUnread && Game.Me.MailBox.Count == 0)
			{
				renderable.IsRendered = false;
				continue;
			}

			renderable.IsRendered = show;
		}

		if (Game.GUIManager.Find<GUISmallPaperdoll>() != null)
		{
			Game.GUIManager.Find<GUISmallPaperdoll>().UpdateControlLabels();
		}

		if (Game.GUIManager.Find<GuiThreat>() != null)
		{
			Game.GUIManager.Find<GuiThreat>().IsCombatGuiShown = show;
		}

		if (SpaceLevel.GetLevel() != null)
		{
			// Chat is hidden during tutorial missions whatever the combat GUI setting.
			Game.GUIManager.Find<GUIChatNew>().IsRendered = !SpaceLevel.GetLevel().IsTutorialMission && show;
		}
	}

	#region Handle Input

	public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		return false;
	}

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		return false;
	}

    public void OnMouseMove(float2 mousePosition)
	{}

    public bool OnMouseScrollDown()
	{
		return false;
	}

    public bool OnMouseScrollUp()
	{
		return false;
	}

    public bool OnKeyDown(KeyCode keyboardKey, Action action)
    {
        // Claims the three toggle actions on key down; their work happens on key up.
        return (action == Action.ToggleCombatGUI || action == Action.ToggleFps || action == Action.ToggleAdvancedFlightControls);
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        // inverted ToggleCombatGUI setting
        if (action == Action.ToggleCombatGUI)
        {
            // The new value is the inverse of the stored setting; for example, CombatGui true
            // sends false.
            OwnerFacade.SendMessage(new ChangeSettingMessage(UserSetting.CombatGui, !settingsDataProvider.CurrentSettings.CombatGui, true));
            return true;
        }

        // inverted ToggleFPS setting
        if (action == Action.ToggleFps)
        {
            // The FPS toggle inverts the live GuiOutpostProgress.ShowFps flag rather than a stored
            // setting.
            OwnerFacade.SendMessage(new ChangeSettingMessage(UserSetting.ShowFpsAndPing, !GuiOutpostProgress.ShowFps, true));
            return true;
        }

        if (action == Action.ToggleAdvancedFlightControls)
        {
            // Advanced flight controls are inverted from the stored setting in the same way as the
            // combat GUI.
            OwnerFacade.SendMessage(new ChangeSettingMessage(UserSetting.AdvancedFlightControls, !settingsDataProvider.CurrentSettings.AdvancedFlightControls, true));
            return true;
        }

        return false;
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        return false;
    }

    /// <summary>
    /// Joystick and keyboard input reach this listener; mouse input does not, so the mouse handlers
    /// above only return their defaults.
    /// </summary>
    public bool HandleJoystickAxesInput { get { return true; } }

    public bool HandleMouseInput { get { return false; } }

	public bool HandleKeyboardInput { get { return true; } }
	#endregion Handle Input
}
