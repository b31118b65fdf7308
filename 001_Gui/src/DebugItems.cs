/*
 * Debug window that lists the player's hold and locker in one scroll view, each under a title with
 * its entry count. Each GUI pass reads both lists again.
 */
using UnityEngine;

public class DebugItems : DebugBehaviour<DebugItems>
{
    private Vector2 scroll = new Vector2();

    void Start()
    {
        windowID = DebugConstants.DebugItems;
        SetSize(400, 400);
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);
        ShowList("Hold", Game.Me.Hold);
        ShowList("Locker", Game.Me.Locker);
        GUILayout.EndScrollView();
    }

    // One line per entry: server id, card GUID, count (stacks) and name once loaded.
    private static void ShowList(string title, ItemList list)
    {
        GUILayout.Label(title + " (" + list.Count + ")");
        foreach (ShipItem item in list)
        {
            // Null for items that are not countable, which then show no count prefix; a stack of 5
            // shows as "5x".
            ItemCountable countable = item as ItemCountable;
            string name = item.IsLoaded ? item.ItemGUICard.Name : "loading";
            GUILayout.Label("  " + item.ServerID + " [" + item.CardGUID + "] " + (countable != null ? countable.Count + "x " : string.Empty) + name);
        }
    }
}
