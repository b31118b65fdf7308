/*
 * Queues message boxes and shows them one at a time. Each public Show method appends a
 * BoxesStackItem to boxesTurn and calls UpdateCurrentBox, which destroys the current box object
 * and builds a new one for the head of the queue. When a box closes, OnCloseWindow removes the
 * head, forwards the pressed action to the stored handler and shows the next entry. Picture
 * notifications are also copied into pictureNotifyStack, which the history view displays as a
 * whole. Help entries never get a box; they are sent as a message and dequeued at once.
 */
using System;
using System.Collections.Generic;
using Bigpoint.Core.Mvc.Messaging;
using MessageBox;
using UnityEngine;

public class MessageBoxManager : Gui.GuiPanel
{
    private const string defaultOkButtonName = "%$bgo.common.ok%";
    private const string defaultCancelButtonName = "%$bgo.common.cancel%";

    /// <summary>
    /// First-in-first-out queue; index 0 is the entry whose box is on screen.
    /// </summary>
    private List<BoxesStackItem> boxesTurn;
    /// <summary>
    /// Collects every picture notification passed to ShowPictureNotify. This class never clears it,
    /// so the history grows with each one.
    /// </summary>
    private List<BoxesStackItem> pictureNotifyStack;

    /// <summary>
    /// Handler for the box currently shown. It is reset to null for box kinds whose callers supply
    /// no handler.
    /// </summary>
    private Action<MessageBoxActionType> onAction;
	
    public MessageBoxManager()
    {
        IsRendered = true;
        onAction = null;
        boxesTurn = new List<BoxesStackItem>();
        pictureNotifyStack = new List<BoxesStackItem>();
        MouseTransparent = true;
        SizeX = Screen.width;
        SizeY = Screen.height;
    }

	
    void OnCloseWindow(MessageBoxActionType actionType)
    {
        // Expects a box to be showing, so the queue is not empty. Remove on a struct list compares
        // by value and deletes the first equal item, which is the head itself.
        boxesTurn.Remove(boxesTurn[0]);
        // The handler runs after the removal. If it queues another box, that call runs
        // UpdateCurrentBox itself, and the call below then rebuilds the head once more.
        if (onAction != null)
            onAction(actionType);
        UpdateCurrentBox();
    }

    private MessageBoxBase currentBoxNewUi;
    void UpdateCurrentBox()
    {
        // The old box is destroyed on every call, even when the head has not changed. Queuing a
        // second box therefore rebuilds the first box instead of showing the second one.
        if (currentBoxNewUi != null)
            UnityEngine.Object.Destroy(currentBoxNewUi.gameObject);
        if (boxesTurn.Count == 0)
        {
            return;
        }

	    switch (boxesTurn[0].msgBoxType)
	    {
	        case MessageBoxType.BannerBox:
	            onAction = boxesTurn[0].onPressed;

                var bannerBox = MessageBoxFactory.CreateBannerWindow();
                // The card is cast with "as", so a card that is not a BannerCard arrives as null.
                bannerBox.SetContent(OnCloseWindow, boxesTurn[0].card as BannerCard);
                currentBoxNewUi = bannerBox;
                break;
	        case MessageBoxType.Notify:
                onAction = null;

                var notifyBox = MessageBoxFactory.CreateNotifyBox(BsgoCanvas.Windows);
	            notifyBox.SetContent(OnCloseWindow, boxesTurn[0].titleText, boxesTurn[0].mainText, boxesTurn[0].okButtonName, 0);
                currentBoxNewUi = notifyBox;
                break;
	        case MessageBoxType.NotifyStack:
                onAction = null;

                var radioNotifyBox = MessageBoxFactory.CreateRadioMessageBox();
                // The close delegate is combined with a StoryProtocol acknowledgement. Both run on
                // close, OnCloseWindow first, because multicast delegates run in the order they
                // were added.
                OnMessageBoxClose volumentClosing = OnCloseWindow;
                volumentClosing += delegate { StoryProtocol.GetProtocol().MessageBoxOk(); };

                // The history view receives the whole picture list rather than the head entry.
                radioNotifyBox.SetContent(volumentClosing, pictureNotifyStack);
                currentBoxNewUi = radioNotifyBox;
                break;
	        case MessageBoxType.Dialog:
	            onAction = boxesTurn[0].onPressed;

                var dialogBox = MessageBoxFactory.CreateDialogBox(BsgoCanvas.Windows);
	            dialogBox.SetContent(OnCloseWindow, boxesTurn[0].titleText, boxesTurn[0].mainText, boxesTurn[0].okButtonName,
	                boxesTurn[0].cancelButtonName, boxesTurn[0].TimeToLive);
                currentBoxNewUi = dialogBox;
	            break;
	        case MessageBoxType.Picture:
                onAction = boxesTurn[0].onPressed;

                var pictureBox = MessageBoxFactory.CreateRadioMessageBox();
	            OnMessageBoxClose tmpOnCloseWindow = OnCloseWindow;
	            tmpOnCloseWindow += delegate { StoryProtocol.GetProtocol().MessageBoxOk(); };
                pictureBox.SetContent(tmpOnCloseWindow, boxesTurn[0]);
	            currentBoxNewUi = pictureBox;
                break;
	        // Help screens are shown elsewhere by message; no box is created, so the entry is
	        // removed and the queue moves on to the next box.
	        case MessageBoxType.Help:
                FacadeFactory.GetInstance().SendMessage(Message.ShowHelpScreen, boxesTurn[0].helpType);
                onAction = null;
                boxesTurn.RemoveAt(0);
                // The recursion handles a run of consecutive Help entries one at a time, until a
                // box is shown or the queue is empty.
                UpdateCurrentBox();
                return;
	        default:
	            // Other kinds show no box and stay at the head of the queue.
	            return;
	    }
        RecalculateAbsCoords();
    }


    /// <summary>
    /// This overload takes mainText before the button names and reorders them for the full
    /// overload. It adds no extra text, card or image.
    /// </summary>
    private BoxesStackItem CreateBoxStackItem(MessageBoxType type, string titleText, bool showOk, string mainText,
        string okButtonName, string cancelButtonName, Action<MessageBoxActionType> handler, uint TimeToLive)
    {
        return CreateBoxStackItem(type, titleText, showOk, okButtonName, cancelButtonName, mainText, null, null, handler,
            HelpScreenType.First, TimeToLive, string.Empty);
    }

    /// <summary>
    /// A chain of overloads that fills in HelpScreenType.First and a TimeToLive of 0 as defaults.
    /// </summary>
    private BoxesStackItem CreateBoxStackItem(MessageBoxType type, string titleText, bool showOk, string okButtonName, string cancelButtonName,
        string mainText, string extText, Card card, Action<MessageBoxActionType> handler, string imagePath)
    {
        return CreateBoxStackItem(type, titleText, showOk, okButtonName, cancelButtonName, mainText, extText, card, handler,
            HelpScreenType.First, imagePath);
    }

    private BoxesStackItem CreateBoxStackItem(MessageBoxType type, string titleText, bool showOk, string okButtonName, string cancelButtonName,
        string mainText, string extText, Card card, Action<MessageBoxActionType> handler, HelpScreenType helpType, string imagePath)
    {
        return CreateBoxStackItem(type, titleText, showOk, okButtonName, cancelButtonName, mainText, extText, card, handler,
            helpType, 0, imagePath);
    }

    private BoxesStackItem CreateBoxStackItem(MessageBoxType type, string titleText, bool showOk, string okButtonName, string cancelButtonName,
        string mainText, string extText, Card card, Action<MessageBoxActionType> handler, HelpScreenType helpType, uint TimeToLive,
        string imagePath)
    {
        // All five texts pass through Gui.Tools.ParseMessage. The card, handler and image path are
        // stored as given.
        BoxesStackItem item =
            new BoxesStackItem()
            {
                msgBoxType = type,
                titleText = Gui.Tools.ParseMessage(titleText),
                showOk = showOk,
                okButtonName = Gui.Tools.ParseMessage(okButtonName),
                cancelButtonName = Gui.Tools.ParseMessage(cancelButtonName),
                mainText = Gui.Tools.ParseMessage(mainText),
                extText = Gui.Tools.ParseMessage(extText),
                card = card,
                onPressed = handler,
                helpType = helpType,
                TimeToLive = TimeToLive,
                extraImage = imagePath
            };
        return item;
    }

    #region MessagingPublicMethods
	[Gui.Gui2Editor]
    public MessageBoxBase ShowNotifyBox(string text)
    {
	    string titlename = Gui.BsgoLocalization.Get("%$bgo.message_box.notification_title%");
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.Notify, titlename, true, defaultOkButtonName, defaultCancelButtonName, text,
			null, null, null,	string.Empty));
        UpdateCurrentBox();
        // Returns the box now on screen, which is the new one only if the queue was empty before
        // this call.
        return currentBoxNewUi;
    }
    
    public void ShowNotifyBox(GuildInviteResult guildInviteResult, string playerName)
    {
        var mainText = string.Empty;
        // A result not listed leaves mainText empty, and an empty notify box is still queued.
        switch (guildInviteResult)
        {
            case GuildInviteResult.Accept:
                mainText = Gui.BsgoLocalization.Get("%$bgo.community.guild_invite_accept_1%", playerName);
                break;
            case GuildInviteResult.Refuse:
                mainText = Gui.BsgoLocalization.Get("%$bgo.community.guild_invite_accept_2%", playerName);
                break;
            case GuildInviteResult.Timeout:
                mainText = Gui.BsgoLocalization.Get("%$bgo.community.guild_invite_accept_3%", playerName);
                break;
            case GuildInviteResult.AlreadyInGuild:
                mainText = Gui.BsgoLocalization.Get("%$bgo.community.guild_already_in_guild%", playerName);
                break;
            case GuildInviteResult.FullGuild:
                mainText = Gui.BsgoLocalization.Get("%$bgo.community.guild_full_guild%");
                break;
        }
        ShowNotifyBox(mainText);
    }

    public void ShowPictureNotifyHistory()
    {
        // When a box object is referenced, the queue is cleared and nothing new is queued.
        // Otherwise the queue is cleared and the history box is queued alone.
        if (currentBoxNewUi != null)
        {
            DeleteAllBoxes();
            return;
        }
        DeleteAllBoxes();
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.NotifyStack, string.Empty, true, null,
            null, null, null, null, null, string.Empty));
        UpdateCurrentBox();
    }

    public void ShowDialogBox(string mainText, string titleText, string okButonName, string cancelButtonName,
        Action<MessageBoxActionType> handler)
    {
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.Dialog, titleText, true, okButonName, cancelButtonName,
            mainText, null, null, handler, string.Empty));
        UpdateCurrentBox();
    }

	[Gui.Gui2Editor]
    public void ShowDialogBox(string mainText, string titleText, string okButonName, string cancelButtonName,
        Action<MessageBoxActionType> handler, uint TimeToLive)
    {
        // Calls the short overload, whose parameter order puts mainText before the button names.
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.Dialog, titleText, true, mainText, okButonName, cancelButtonName,
            handler, TimeToLive));
        UpdateCurrentBox();
    }

    public void ShowBanner(BannerCard bannerCard, Action<MessageBoxActionType> handler)
    {
        // Banner content comes from the card, so the texts and the cancel label are empty.
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.BannerBox, string.Empty, true, defaultOkButtonName, string.Empty,
            string.Empty, string.Empty, bannerCard, handler, string.Empty));
        UpdateCurrentBox();
    }

    public void ShowPictureNotify(bool showOk, string mainText, string advice, GUICard card)
    {
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.Picture, string.Empty, showOk, defaultOkButtonName, defaultCancelButtonName,
            mainText, advice, card, null, string.Empty));
        // The item just queued is also stored in the history. Being a struct, the stored copy is
        // independent of the queued one.
        pictureNotifyStack.Add(boxesTurn[boxesTurn.Count - 1]);
        UpdateCurrentBox();
    }

    public void ShowPictureNotify(bool showOk, string mainText, string advice, GUICard card, string imagePath)
    {
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.Picture, string.Empty, showOk, defaultOkButtonName, defaultCancelButtonName,
            mainText, advice, card, null, imagePath));
        pictureNotifyStack.Add(boxesTurn[boxesTurn.Count - 1]);
        UpdateCurrentBox();
    }

    public void ShowHelpScreen(HelpScreenType type)
    {
        // Help screens are queued like any box, so one waits behind boxes that are already open.
        boxesTurn.Add(CreateBoxStackItem(MessageBoxType.Help, string.Empty, true, string.Empty, string.Empty, string.Empty,
            string.Empty, null, null, type, string.Empty));
        UpdateCurrentBox();
    }

    public void DeleteAllBoxes()
    {
        // Clearing and then updating destroys the open box and, with an empty queue, shows
        // nothing. Handlers of the dropped boxes are not called.
        boxesTurn.Clear();
        UpdateCurrentBox();
    }
    #endregion MessagingPublicMethods

}
