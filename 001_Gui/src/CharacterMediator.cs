/*
 * Coordinates the character menu: entering hides every other UI layer, loads CharacterScene
 * additively and asks the server for character services, and leaving destroys the scene root and
 * restores those layers. The menu view arrives through RegisterCharacterMenu and is added to the
 * dialog blockers; service info is stored in the CharacterServiceDataProvider and then passed on
 * to the scene root. While a name change, faction switch, deletion or avatar change is requested
 * the menu is hidden, and any cancel or an avatar confirmation shows it again.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using Gui;
using System.Collections.Generic;
using UnityEngine;


public class CharacterMediator : View<Message>
{
    public const string NAME = "CharacterMediator";

    private CharacterMenu view;

    public CharacterMediator() : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.EnterCharacterMenu);
        AddMessageInterest(Message.LeaveCharacterMenu);
        AddMessageInterest(Message.CharacterServiceInfo);
        AddMessageInterest(Message.RegisterCharacterMenu);
        AddMessageInterest(Message.RequestNameChange);
        AddMessageInterest(Message.CancelNameChange);
        AddMessageInterest(Message.RequestFactionSwitch);
        AddMessageInterest(Message.CancelFactionSwitch);
        AddMessageInterest(Message.RequestCharacterDeletion);
        AddMessageInterest(Message.CancelCharacterDeletion);
        AddMessageInterest(Message.RequestAvatarChange);
        AddMessageInterest(Message.CancelAvatarChange);
        AddMessageInterest(Message.ConfirmAvatarChange);
        AddMessageInterest(Message.AvatarLoaded);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.EnterCharacterMenu:
                OwnerFacade.SendMessage(Message.ToggleOldUi, false);
                OwnerFacade.SendMessage(Message.ToggleNgui, false);
                OwnerFacade.SendMessage(Message.ToggleUGuiHubCanvas, false);
                OwnerFacade.SendMessage(Message.ToggleUGuiHudCanvas, false);
                OwnerFacade.SendMessage(Message.ToggleUGuiWindowsCanvas, false);
                // Loading additively keeps the current scene; the added CharacterScene is torn
                // down through its root on LeaveCharacterMenu.
                Application.LoadLevelAdditive("CharacterScene");
                PlayerProtocol.GetProtocol().RequestCharacterServices();
                break;
            case Message.LeaveCharacterMenu:
                var root = Object.FindObjectOfType<CharacterSceneRoot>();
                root.Destroy();
                // Removes the same view that RegisterCharacterMenu added, before view is cleared
                // below.
                Game.GUIManager.DialogBlockers.Remove(view);
                OwnerFacade.SendMessage(Message.ToggleOldUi, true);
                OwnerFacade.SendMessage(Message.ToggleNgui, true);
                OwnerFacade.SendMessage(Message.ToggleUGuiHubCanvas, true);
                OwnerFacade.SendMessage(Message.ToggleUGuiHudCanvas, true);
                OwnerFacade.SendMessage(Message.ToggleUGuiWindowsCanvas, true);
                view = null;
                Object.FindObjectOfType<RoomSettings>().Start();
                break;
            case Message.RegisterCharacterMenu:
                // view stays null until this message arrives; the hide, show and AvatarLoaded
                // cases dereference it, so they need registration first.
                view = (CharacterMenu)message.Data;
                view.SetCharacterInfo(Game.Me.Name, Game.Me.Faction, Game.Me.Level);
                Game.GUIManager.DialogBlockers.Add(view);
                break;
            case Message.CharacterServiceInfo:
                var services = (List<CharacterService>) message.Data;
                var provider = (CharacterServiceDataProvider) OwnerFacade.FetchDataProvider("CharacterServiceDataProvider");
                // The list is stored in the provider before the scene root is told that service
                // info has arrived.
                provider.CharacterServices = services;
                var sceneRoot = Object.FindObjectOfType<CharacterSceneRoot>();
                sceneRoot.OnCharacterServiceInfoReceived();
                break;
            case Message.RequestNameChange:
            case Message.RequestFactionSwitch:
            case Message.RequestCharacterDeletion:
            case Message.RequestAvatarChange:
                // The menu is only deactivated, not destroyed, so the matching cancel or confirm
                // can show it again.
                view.gameObject.SetActive(false);
                break;
            case Message.CancelNameChange:
            case Message.CancelFactionSwitch:
            case Message.CancelCharacterDeletion:
            case Message.CancelAvatarChange:
            case Message.ConfirmAvatarChange:
                view.gameObject.SetActive(true);
                break;
            case Message.AvatarLoaded:
                // Load avatar actually AFTER avatar model has been loaded
                view.OnAvatarLoaded();
                break;
        }
    }
}
