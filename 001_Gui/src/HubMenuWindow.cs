/*
 * Hub menu with five buttons, each toggling one hub window. Awake maps buttons to handlers by
 * their position among the child HubMenuButtons, so the child order must match the index constants
 * and at least five such children must exist. Clicking a button selects it and shows its window,
 * and clicking the selected one again deselects it and shows none. ShowWindow sets every window's
 * visibility at once and points their close handlers back at ResetToggleBarState, so closing a
 * window from its own close control clears the button highlight.
 */
using UnityEngine;
using Gui.ShipShop;

public class HubMenuWindow : WindowWidget
{
    private HubMenuButton[] buttons;
    private HubMenuButton selectedButton;

    /// <summary>
    /// These constants index into buttons in child order; they are not the WindowType values, whose
    /// order differs.
    /// </summary>
    const int SHIP_SELECTION = 0;
    const int SHIP_CUSTOMIZATION = 1;
    const int ITEM_SHOP = 2;
    const int REPAIR_SHOP = 3;
    const int DRADIS_CONTACT = 4;

    public HubMenuWindow() { }

    private void Awake()
    {
        buttons = GetComponentsInChildren<HubMenuButton>();
        buttons[SHIP_SELECTION].OnClicked = OnShipSelection;
        buttons[SHIP_CUSTOMIZATION].OnClicked = OnShipCustomization;
        buttons[ITEM_SHOP].OnClicked = OnItemShop;
        buttons[REPAIR_SHOP].OnClicked = OnRepairShop;
        buttons[DRADIS_CONTACT].OnClicked = OnDradisContact;        
    }

    private void SelectButton(HubMenuButton menuButton, WindowType associatedWindow)
    {
        // For example, with the item shop selected, clicking repair shop moves the selection and
        // shows the repair shop. Clicking item shop again instead clears the selection and passes
        // None, which hides every window.
        if (selectedButton != menuButton)
        {
            ActivateButton(menuButton);
            ShowWindow(associatedWindow);
        }
        else
        {
            ActivateButton(null);
            ShowWindow(WindowType.None);
        }
    }

    private void OnShipSelection()
    {
        SelectButton(buttons[SHIP_SELECTION], WindowType.ShipSelection);
    }

    void OnShipCustomization()
    {
        SelectButton(buttons[SHIP_CUSTOMIZATION], WindowType.ShipCustomization);
    }

    void OnItemShop()
    {
        SelectButton(buttons[ITEM_SHOP], WindowType.ItemShop);
    }

    void OnRepairShop()
    {
        SelectButton(buttons[REPAIR_SHOP], WindowType.RepairShop);
    }
    void OnDradisContact()
    {
        SelectButton(buttons[DRADIS_CONTACT], WindowType.DradisContact);
    }

    void ResetToggleBarState()
    {        
        ActivateButton(null);
    }

    void ActivateButton(HubMenuButton activeButton)
    {
        foreach (HubMenuButton button in buttons)
        {
            // Exactly one button ends up selected, or none when activeButton is null.
            button.Selected = button == activeButton;
        }
        selectedButton = activeButton;
    }

    public override void Close()
    {
        base.Close();
        // Closing the menu also clears the highlighted button.
        ActivateButton(null);
    }

    private void ShowWindow(WindowType window)
    {
        ShipShop shop = RoomLevel.GetLevel().shipShop;
        // Each window is rendered only if it is the requested one, so None hides all four and any
        // other choice hides the rest.
        shop.IsRendered = (window == WindowType.ShipSelection);
        shop.OnCloseOuter = ResetToggleBarState;

        Gui.DamageWindow.DWWindow repairShop = RoomLevel.GetLevel().repairGui;
        repairShop.IsRendered = (window == WindowType.RepairShop);
        repairShop.HandlerClose = ResetToggleBarState;
        
        ShipCustomizationWindow customizationShop = RoomLevel.GetLevel().shipCustomizationWindow;
        customizationShop.IsRendered = (window == WindowType.ShipCustomization);
        customizationShop.HandlerClose = ResetToggleBarState;

        ShopWindow itemShop = RoomLevel.GetLevel().shopWindow;
        itemShop.IsRendered = (window == WindowType.ItemShop);
        itemShop.HandlerClose = ResetToggleBarState;        

        // The Dradis contact window is not a field of the room level, so its visibility goes
        // through a message instead; the flag is true only for DradisContact.
        FacadeFactory.GetInstance().SendMessage(Message.GuiContentWindowVisibility, new Tuple<WindowTypes, bool>(WindowTypes.WoFWindow, window == WindowType.DradisContact));

        if (window == WindowType.DradisContact)
        {
            GuiMediator media = (GuiMediator)FacadeFactory.GetInstance().FetchView("GuiMediator");
            WoFWindowWidget wof = (WoFWindowWidget)media.Manager.GetContentWindowByType(WindowTypes.WoFWindow);  //Bad hack, but tough luck, we have to do this, since we cannot extend WoFWindowWidget
            if (wof != null)
            {
                // Lets closing that window reset the button highlight in the same way as the other
                // windows.
                wof.closeDelegate = ResetToggleBarState;
            }

        }
    }

    private enum WindowType
    {
        None = -1,
        ShipSelection,
        RepairShop,
        ShipCustomization,
        ItemShop,
        DradisContact
    }
    
    
    public override void ReloadLanguageData()
    {        
       // Texts are set by index, so they follow the same child order as the click handlers.
       buttons[SHIP_SELECTION].SetText(Gui.BsgoLocalization.Get("bgo.hub.menu.ship_hangar"));
       buttons[SHIP_CUSTOMIZATION].SetText(Gui.BsgoLocalization.Get("bgo.hub.menu.ship_customization"));
       buttons[ITEM_SHOP].SetText(Gui.BsgoLocalization.Get("bgo.hub.menu.ship_item_shop"));
       buttons[REPAIR_SHOP].SetText(Gui.BsgoLocalization.Get("bgo.hub.menu.ship_repair"));
       buttons[DRADIS_CONTACT].SetText(Gui.BsgoLocalization.Get("bgo.hub.menu.dradis"));
       
    }
}
