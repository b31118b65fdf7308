/*
 * Message-driven view that owns the hub menu window and the undock button. On UiCreated it
 * instantiates both from resources: the menu once, registered with the GuiDataProvider, and the
 * button under the scene's GuiHookPoint, initially inactive. Level loads, explicit visibility
 * toggles and new-level loads then all pass through ShowHubMenu, which shows or hides the menu and
 * the button together.
 */
using UnityEngine;
using Bigpoint.Core.Mvc.View;
using Bigpoint.Core.Mvc.Messaging;

public class HubMediator : View<Message>
{
    public const string NAME = "HubMediator";

    private GameObject hubMenuObject;
    private HubMenuWindow hubMenu;

    private GameObject undockButton;
    
    
    public HubMediator()
        : base(NAME)
    {
    }


    public override void OnAfterAttach()
    {
        // Only these four message ids are registered; any other id reaching ReceiveMessage is
        // logged as an error.
        AddMessageInterest(Message.UiCreated);        
        AddMessageInterest(Message.LevelLoaded);
        AddMessageInterest(Message.GuiToggleHubMenuVisibility);
        AddMessageInterest(Message.LoadNewLevel);        
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.UiCreated:
                CreateHubMenu();
                CreateUndockButton();
                break;
            
            case Message.LevelLoaded:
                // The menu is shown only in room levels; every other level type hides it.
                GameLevel level = (GameLevel)message.Data;
                if (level is RoomLevel)
                {
                    ShowHubMenu(true);
                }
                else
                {
                    ShowHubMenu(false);
                }
                break;

            case Message.GuiToggleHubMenuVisibility:                                                
                // Data must be a bool here, with true meaning show.
                ShowHubMenu((bool)message.Data);
                break;

            case Message.LoadNewLevel:                                                
                ShowHubMenu(false);
                break;

            default:
                Debug.LogError("ERROR IN HUB MEDIATOR Unknown Message = " + message.Id);    
                break;
        }
    }

    private void CreateUndockButton()
    {
        GuiHookPoint guiHookPoint = Object.FindObjectOfType(typeof(GuiHookPoint) ) as GuiHookPoint;
        if (guiHookPoint == null)
        {
            Debug.LogError("Could not locate GuiHookPoint for attaching the UndockButton");
            return;
        }
        undockButton = NGUITools.AddChild(guiHookPoint.gameObject, Resources.Load<GameObject>("GUI/gui_2013/ui_elements/hub_menu/UndockButton"));
        // Stays hidden until ShowHubMenu activates it together with the menu.
        undockButton.SetActive(false);
    }

    private void ShowHubMenu(bool show)
    {
        // Visibility messages that arrive before UiCreated has created the menu are ignored.
        if (hubMenuObject == null)
        {
            return;
        }
        
        hubMenuObject.SetActive(show);
        undockButton.SetActive(show);

        if (show)
        {
            // HubMenuWindow.Close also clears the selected menu button.
            hubMenu.Open();
        }
        else
        {
            hubMenu.Close();            
        }
    }

    private void CreateHubMenu()
    {
        // Guards against a second UiCreated creating a duplicate menu.
        if (hubMenuObject != null)
        {
            return;
        }

        hubMenuObject = (GameObject)Object.Instantiate(Resources.Load("GUI/gui_2013/ui_elements/hub_menu/HubMenuWindow"));        
        hubMenu = hubMenuObject.GetComponent<HubMenuWindow>();

        if (hubMenu == null)
        {
            Debug.LogError("HubMenuWindow was not registered correctly");
        }
        
        GuiDataProvider guiDataProvider = (OwnerFacade.FetchDataProvider("GuiDataProvider") as GuiDataProvider);
        guiDataProvider.AddWindow(hubMenu);        
    }
}
