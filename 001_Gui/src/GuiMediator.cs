using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

/// <summary>
/// Answers Game's InitUi: takes the window manager of the GUI root and tells the other mediators
/// that the UI exists. As an input listener it closes the focused window on Escape.
/// </summary>
public class GuiMediator : View<Message>, InputListener
{
    public new const string NAME = "GuiMediator";

    public GuiMediator() : base(NAME)
    {
    }

    public NguiWindowManager Manager { get; private set; }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.InitUi);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.InitUi:
                UguiTools.CreateCanvases();
                GuiDataProvider guiDataProvider = (GuiDataProvider)OwnerFacade.FetchDataProvider("GuiDataProvider");
                Manager = guiDataProvider.MvcRoot.WindowManager;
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
        return keyboardKey == KeyCode.Escape && Manager != null && Manager.FocusedWindow != null;
    }

    public bool OnKeyUp(KeyCode keyboardKey, Action action)
    {
        if (keyboardKey != KeyCode.Escape || Manager == null || Manager.FocusedWindow == null)
        {
            return false;
        }
        Manager.FocusedWindow.Close();
        return true;
    }

    public bool OnJoystickAxesInput(JoystickButtonCode triggerCode, JoystickButtonCode modifierCode, Action action, float magnitude, float delta, bool isAxisInverted)
    {
        return false;
    }
}
