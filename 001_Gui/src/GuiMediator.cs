/*
 * Only keyboard input is taken. OnKeyDown claims a key without acting, and OnKeyUp carries it out,
 * so both must agree on which keys count as handled. Escape with a focused window comes before any
 * action bound to the same key. For example, if Escape is also bound to ToggleWindowOptions, it
 * closes the focused window when there is one and opens options otherwise. Until InitUi arrives,
 * Manager stays null and Escape passes through.
 */
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

/// <summary>
/// Answers Game's InitUi: takes the window manager of the GUI root and tells the other mediators
/// that the UI exists. As an input listener it closes the focused window on Escape, and takes the
/// keys of the system buttons: the windows opened by message and the fullscreen switch.
/// </summary>
public class GuiMediator : View<Message>, InputListener
{
    public new const string NAME = "GuiMediator";

    /// <summary>
    /// Actions that only send a window message. OnKeyDown and OnKeyUp both read this table, so a
    /// new entry makes its key handled in both.
    /// </summary>
    private static readonly Dictionary<Action, Message> windowToggles = new Dictionary<Action, Message>
    {
        { Action.ToggleWindowOptions, Message.ShowOptionsWindow },
        { Action.ToggleWindowLeaderboard, Message.ShowLeaderboards },
        { Action.ToggleWindowTutorial, Message.ShowHelpWindow }
    };

    public GuiMediator() : base(NAME)
    {
    }

    public NguiWindowManager Manager { get; private set; }

    public override void OnAfterAttach()
    {
        // InitUi is the only subscription, so ReceiveMessage sees no other id.
        AddMessageInterest(Message.InitUi);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.InitUi:
                UguiTools.CreateCanvases();
                // Fetched by the same name as GuiDataProvider.NAME.
                GuiDataProvider guiDataProvider = (GuiDataProvider)OwnerFacade.FetchDataProvider("GuiDataProvider");
                Manager = guiDataProvider.MvcRoot.WindowManager;
                // The canvases and Manager are set before UiCreated goes out, so mediators
                // reacting to it find them ready.
                OwnerFacade.SendMessage(Message.UiCreated);
                break;
        }
    }

    public bool HandleMouseInput { get { return false; } }

    public bool HandleKeyboardInput { get { return true; } }

    public bool HandleJoystickAxesInput { get { return false; } }

    public bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
    {
        return false;
    }

    public void OnMouseMove(float2 mousePosition)
    {
    }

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
        // This claims the key on press; the work is done in OnKeyUp.
        return ClosesFocusedWindow(keyboardKey) || windowToggles.ContainsKey(action) || action == Action.ToggleFullscreen;
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        Message toggle;
        if (ClosesFocusedWindow(keyboardKey))
        {
            Manager.FocusedWindow.Close();
        }
        else if (windowToggles.TryGetValue(action, out toggle))
        {
            OwnerFacade.SendMessage(toggle);
        }
        else if (action == Action.ToggleFullscreen)
        {
            SettingProtocol.GetProtocol().FullScreen();
            // The value sent is the negation of Screen.fullScreen, read just after the FullScreen
            // request.
            OwnerFacade.SendMessage(Message.SetFullscreen, !Screen.fullScreen);
        }
        else
        {
            // False reports the key as not handled by this mediator.
            return false;
        }
        return true;
    }

    private bool ClosesFocusedWindow(KeyCode keyboardKey)
    {
        // Manager is null before InitUi. With no focused window, Escape falls through to whatever
        // action it is bound to.
        return keyboardKey == KeyCode.Escape && Manager != null && Manager.FocusedWindow != null;
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        return false;
    }
}
