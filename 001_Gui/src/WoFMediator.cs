/*
 * Connects the message system to the draw-game window. It registers interest in its messages after
 * attach and forwards each message's data to the window widget that it builds on UiCreated. Most
 * cases cast message.Data to the exact type the widget method takes. ShowWoFWindow and
 * HideWoFWindow check for a missing window, while the other cases rely on UiCreated having come
 * first.
 */
using Bigpoint.Core.Mvc.Facade;
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;

public class WoFMediator : View<Message>
{

    /// <summary>
    /// Name passed to the base view on construction.
    /// </summary>
    public const string NAME = "WoFMediator";
    private WoFWindowWidget woFWindow;


    public WoFMediator()
        : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        // Only these ids reach ReceiveMessage; an id added here needs a case below or it falls
        // into the warning.
        AddMessageInterest(Message.UiCreated);
        AddMessageInterest(Message.ShowWoFWindow);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.ShowWofWindowWithDialogHandling);
        AddMessageInterest(Message.GetDradisGameDetails);
        AddMessageInterest(Message.ShowRewad);
        AddMessageInterest(Message.WofBonusMapPartsUpdate);
        AddMessageInterest(Message.WofVisibleMaps);
        AddMessageInterest(Message.PlayerLevel);
        AddMessageInterest(Message.PlayerCubitsHold);
        AddMessageInterest(Message.WofMapInformation);
        AddMessageInterest(Message.FtlMissionsOff);
        AddMessageInterest(Message.WofShowConfirmation);
        AddMessageInterest(Message.GuiContentWindowVisibility);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            //create user interface
            case Message.UiCreated:
                CreateView();
                break;

            case Message.ShowWoFWindow:
                // Toggles the window; the dialog variant also hooks DialogHandling to the close
                // buttons.
                ShowWoFWindow(false);
                break;
            
            case Message.ShowWofWindowWithDialogHandling:
                ShowWoFWindow(true);
                break;

            case Message.LoadNewLevel:
                HideWoFWindow();
                break;

            case Message.GetDradisGameDetails:
                // Data must be a WofInitReply, whose jackpot, free flag and step costs prime the
                // game panel.
                WofInitReply reply = (WofInitReply)message.Data;
                woFWindow.SetDradisGameDetails(reply.jackPotCard, reply.isFreeGame, reply.costsPerStep);
                break;

            case Message.ShowRewad:
                woFWindow.ShowRewad((WofDrawReply)message.Data);
                break;

            case Message.WofVisibleMaps:
                woFWindow.SetVisibleBonusLevel((System.Collections.Generic.List<int>)message.Data);
                break;

            case Message.PlayerLevel:
                woFWindow.UpdateLevel((byte) message.Data);
                break;

            case Message.PlayerCubitsHold:
                // Cubit count as uint, shown in the game panel and used for its affordability
                // check.
                woFWindow.UpdateCubits((uint) message.Data);
                break;

            case Message.WofMapInformation:
                woFWindow.UpdateMapInformation((System.Collections.Generic.Dictionary<int, GUICard>)message.Data);
                break;

            case Message.WofBonusMapPartsUpdate:
                woFWindow.UpdateBonusMapParts((System.Collections.Generic.Dictionary< int, System.Collections.Generic.List<int>>) message.Data);
                break;

            case Message.FtlMissionsOff:
                woFWindow.DisableFtlMissions();
                break;

            case Message.WofShowConfirmation:
                woFWindow.SetWofConfirmation((bool)message.Data);
                break;

            case Message.GuiContentWindowVisibility:
                Tuple<WindowTypes, bool> param = (Tuple<WindowTypes, bool>) message.Data;
                // Only requests for this window count, and Open or Close is called only when the
                // state actually changes.
                if (param.First == WindowTypes.WoFWindow)
                {
                    if (woFWindow.IsOpen && !param.Second)
                        woFWindow.Close();
                    if (!woFWindow.IsOpen && param.Second)
                        woFWindow.Open();
                }
                break;

            default:
                Log.Warning("Unknown Message was catched but not handled by the HelpMediator => " + message.Id);
                break;
        }
    }

    /// <summary>
    /// Loads the ui elements and bind them to the screen
    /// </summary>
    private void CreateView()
    {
        // The widget's Awake runs during instantiation, so its child panels exist before any later
        // message is forwarded.
        GameObject windowObject = (GameObject)Object.Instantiate(Resources.Load("GUI/gui_2013/ui_elements/WoF/WoFWindow"));
        woFWindow = windowObject.GetComponent<WoFWindowWidget>();

        if (woFWindow == null)
        {
            Debug.LogError("WoFWindowWidget was not registered correctly");
        }

        // The as cast yields null for a missing or differently typed provider, and the window then
        // goes unregistered.
        GuiDataProvider provider = OwnerFacade.FetchDataProvider("GuiDataProvider") as GuiDataProvider;
        if (provider != null)
            provider.AddWindow(woFWindow);
    }

    private void ShowWoFWindow(bool dialogHandling)
    {
        if (null == woFWindow) return;
        // An open window closes and a closed one opens; the close delegate is attached only when
        // opening with dialog handling.
        if (woFWindow.IsOpen)
        {
            woFWindow.Close();
        }
        else
        {
            woFWindow.Open();
            if (dialogHandling)
            {
                woFWindow.closeDelegate = DialogHandling;
            }
        }
    }

    private void DialogHandling()
    {
        // The state is null when it is missing or of some other type.
        var roomState = RoomLevel.GetLevel().RoomState as RoomStateNewDialog;
        if (roomState != null)
        {
            roomState.OnCloseHangarWindow();
        }
        woFWindow.Close();
    }

    private void HideWoFWindow()
    {
        // Does nothing before UiCreated or when the window is already closed.
        if (woFWindow != null && woFWindow.IsOpen)
            woFWindow.Close();
    }
}
