/*
 * Five inventory slots act as a scrolling window over an item list that the caller passes in: slot
 * i shows item ViewFirst + i. Clicks and slot buttons go through Select, which stores an absolute
 * index in selectedID and highlights one row. Each UpdateData call refreshes every row and marks
 * again the row whose index equals selectedID, so the highlight follows the item, not the row,
 * when ViewFirst changes. Each handler setter wraps the caller's delegate so that the selection is
 * made before that delegate runs.
 */
using UnityEngine;

/// <summary>
/// The shop's item list: a column of inventory slots showing the items from ViewFirst on. A click
/// selects a slot; a slot's buttons report their item through SelectedID.
/// </summary>
public class GUIShopInventoryList : GUIPanel
{
    // As many rows as the shop window's scroll box views.
    private const int SLOTS_COUNT = 5;
    private readonly GUIShopInventorySlot[] slots = new GUIShopInventorySlot[SLOTS_COUNT];
    private int viewFirst;
    private int selectedID = -1;

    public GUIShopInventoryList(SmartRect parent) : base(parent)
    {
        IsRendered = true;
        for (int i = 0; i < SLOTS_COUNT; i++)
        {
            // With five slots, index 0 gets First, index 4 gets Last and indexes 1 to 3 get
            // Middle.
            GUIShopInventorySlot.InventoryPosition place = i == 0 ? GUIShopInventorySlot.InventoryPosition.First
                : i == SLOTS_COUNT - 1 ? GUIShopInventorySlot.InventoryPosition.Last : GUIShopInventorySlot.InventoryPosition.Middle;
            slots[i] = new GUIShopInventorySlot(place, root);
            AddPanel(slots[i]);
        }
        float height = slots[0].Height;
        root.Width = slots[0].Width;
        root.Height = height * SLOTS_COUNT;
        for (int i = 0; i < SLOTS_COUNT; i++)
        {
            // Positions are centres measured from the list's centre. With slot height h the list
            // is 5h tall, so slot 0 sits at -2h and slot 4 at +2h; for h = 40 that gives -80, -40,
            // 0, 40 and 80.
            slots[i].Position = new float2(0, -root.Height / 2 + height * (i + 0.5f));
        }
    }

    public int ViewFirst
    {
        get { return viewFirst; }
        // Setting ViewFirst redraws nothing and keeps selectedID; the new rows appear at the next
        // UpdateData call.
        set { viewFirst = value; }
    }

    // Index into the shown list, or -1.
    public int SelectedID
    {
        get { return selectedID; }
    }

    public Gui.AnonymousDelegate HandlerButton
    {
        set
        {
            for (int i = 0; i < SLOTS_COUNT; i++)
            {
                // Selecting takes i by value, so each slot's closure keeps its own index and does
                // not share the loop variable.
                slots[i].HandlerButton = Selecting(i, value);
            }
        }
    }

    public Gui.AnonymousDelegate HandlerDetailsButton
    {
        set
        {
            for (int i = 0; i < SLOTS_COUNT; i++)
            {
                slots[i].HandlerDetailsButton = Selecting(i, value);
            }
        }
    }

    public Gui.AnonymousDelegate HandlerUpperButton
    {
        set
        {
            for (int i = 0; i < SLOTS_COUNT; i++)
            {
                slots[i].UpperButton.Handler = Selecting(i, value);
            }
        }
    }

    // A slot's button first selects its slot, so the handler finds the item by SelectedID.
    private Gui.AnonymousDelegate Selecting(int slot, Gui.AnonymousDelegate handler)
    {
        return () =>
        {
            Select(slot);
            if (handler != null)
            {
                handler();
            }
        };
    }

    private void Select(int slot)
    {
        // With ViewFirst 3, a click on slot 1 selects item 4 of the list.
        selectedID = viewFirst + slot;
        for (int i = 0; i < SLOTS_COUNT; i++)
        {
            slots[i].IsSelected = i == slot;
        }
    }

    public void UpdateData(ItemList items, ShopInventoryContainer container)
    {
        for (int i = 0; i < SLOTS_COUNT; i++)
        {
            int index = viewFirst + i;
            // Slot numbers start at 1, so slot 0 with ViewFirst 3 shows 4.
            slots[i].SlotNumber = index + 1;
            slots[i].IsSelected = index == selectedID;
            // Rows past the end of the list, and every row when items is null, get null.
            slots[i].UpdateData(items != null && index < items.Count ? items[index] : null, container);
        }
    }

    public StarterKit StarterKitSelected(ItemList items)
    {
        // Returns null when nothing is selected or when the selection lies past the end of a list
        // that has shrunk. The as cast also gives null for an item that is not a StarterKit.
        if (items == null || selectedID < 0 || selectedID >= items.Count)
        {
            return null;
        }
        return items[selectedID] as StarterKit;
    }

    // The row under the position, counted from the first shown one, or -1.
    public int GetSlotId(float2 position)
    {
        for (int i = 0; i < SLOTS_COUNT; i++)
        {
            if (slots[i].Contains(position))
            {
                return i;
            }
        }
        return -1;
    }

    public Rect? GetSlotRect(float2 position)
    {
        int slot = GetSlotId(position);
        // The rect is in absolute screen coordinates, taken from the slot's SmartRect.
        return slot < 0 ? (Rect?)null : slots[slot].SmartRect.AbsRect;
    }

    public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
    {
        int slot = GetSlotId(mousePosition);
        if (slot >= 0 && mouseKey == KeyCode.Mouse0)
        {
            Select(slot);
        }
        // Selecting a row does not consume the press; the base handling still runs and its result
        // is returned.
        return base.OnMouseDown(mousePosition, mouseKey);
    }
}
