using UnityEngine;

// Debug window with the items in the hold and in the locker.
public class DebugItems : DebugBehaviour<DebugItems>
{
    private Vector2 scroll = new Vector2();

    private void Start()
    {
        windowID = DebugConstants.DebugItems;
        SetSize(400, 400);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        ShowItems("Hold", Game.Me.Hold);
        ShowItems("Locker", Game.Me.Locker);
        GUILayout.EndScrollView();
    }

    private static void ShowItems(string title, ItemList items)
    {
        GUILayout.Label(title + " (" + items.Count + ")");
        foreach (ShipItem item in items)
        {
            ItemCountable countable = item as ItemCountable;
            GUILayout.Label("  " + item.ServerID + ": " + item.ItemGUICard.Name + (countable != null ? " x" + countable.Count : string.Empty));
        }
    }
}
