/*
 * Debug window that reads Game.Me again on each GUI pass, so the values follow the live player
 * state. It shows one labelled line per property inside a scroll view.
 */
using UnityEngine;

// Debug window with the local player's state: ids, faction, level and experience, location and
// social state.
public class DebugPlayerInfo : DebugBehaviour<DebugPlayerInfo>
{
    private Vector2 scroll = new Vector2();

    private void Start()
    {
        windowID = DebugConstants.DebugPlayerInfo;
        SetSize(300, 300);
    }

    protected override void WindowFunc()
    {
        Me me = Game.Me;
        scroll = GUILayout.BeginScrollView(scroll);
        GUILayout.Label("Name: " + me.Name);
        GUILayout.Label("Server id: " + me.ServerID);
        GUILayout.Label("Faction: " + me.Faction + " / " + me.FactionGroup);
        GUILayout.Label("Level: " + me.Level);
        // The bracket shows the experience range of the current level, from the previous threshold
        // to the next, for example 1200 (1000 - 1500).
        GUILayout.Label("Experience: " + me.Experience + " (" + me.PrevLevelExperience + " - " + me.NextLevelExperience + ")");
        GUILayout.Label("Sector: " + me.SectorId);
        // The anchor target is named only while the player is anchored.
        GUILayout.Label("Anchored: " + me.Anchored + (me.Anchored ? " to " + me.AnchorTarget : string.Empty));
        GUILayout.Label("Social state: " + me.SocialState);
        GUILayout.Label("Chat: " + me.ChatLanguage + (me.ChatGlobal ? ", global" : ", local"));
        GUILayout.EndScrollView();
    }
}
