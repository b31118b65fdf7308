/*
 * Shows the local player's counters sorted by name, with buttons that send counter commands
 * through DebugProtocol, and below them fields and buttons that send payment-related debug
 * commands. The counter list is rebuilt from Game.Me.Counters on every GUI pass, so the labels
 * show what the player data holds when the window is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugCounters : DebugBehaviour<DebugCounters>
{

    private Vector2 scroll = new Vector2();
    private int days = 1;
    private String bonusKey = "bonus_death_deal1";
    private string buffer = string.Empty;

    // Use this for initialization
    void Start()
    {
        windowID = DebugConstants.DebugCounters;
        SetSize(800, 400);
    }

    /// <summary>
    /// Pairs a counter card's display name with the player's value for it, so the list can be
    /// sorted by name.
    /// </summary>
    private struct DebugCounterData {
        public string name;
        public int value;
    }

    protected override void WindowFunc()
    {
        scroll = GUILayout.BeginScrollView(scroll);

        var counters = new List<DebugCounterData>(Game.Me.Counters.Count);
        foreach (var counterEntry in Game.Me.Counters)
        {
            CounterCard card = (CounterCard)Game.Catalogue.FetchCard(counterEntry.Key, CardView.Counter);
            // Counters whose card the catalogue does not return are left out of the list.
            if (card != null)
            {
                DebugCounterData info = new DebugCounterData();
                info.name = card.Name;
                info.value = counterEntry.Value;
                counters.Add(info);
            }
        }
        counters.Sort((c1, c2) => { return c1.name.CompareTo(c2.name); });

        foreach (var data in counters)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(data.name + ": " + data.value);
            // Each of these buttons sends update_counter with the counter's name and the button's
            // number as text, and the "x" button sends clear_counter instead.
            if (GUILayout.Button("1", new GUILayoutOption[] { GUILayout.Width(25) })) UpdateCounter(data.name, 1);
            if (GUILayout.Button("10", new GUILayoutOption[] { GUILayout.Width(25) })) UpdateCounter(data.name, 10);
            if (GUILayout.Button("100", new GUILayoutOption[] { GUILayout.Width(25) })) UpdateCounter(data.name, 100);
            if (GUILayout.Button("-1", new GUILayoutOption[] { GUILayout.Width(25) })) UpdateCounter(data.name, -1);
            if (GUILayout.Button("x", new GUILayoutOption[] { GUILayout.Width(25) })) DebugProtocol.GetProtocol().Command("clear_counter", data.name);
            GUILayout.EndHorizontal();
        }

        GUILayout.Label("Last Payment");
        GUILayout.BeginHorizontal(new GUILayoutOption[] { GUILayout.Width(600) });
        GUILayout.Label("days in the past:");
        buffer = GUILayout.TextField(days.ToString());
        // TryParse writes 0 into days when the text is not a whole number, so clearing the field
        // or typing letters shows 0 and sends 0.
        Int32.TryParse(buffer, out days);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[] { GUILayout.Width(600) });
        GUILayout.Label("bonus-key:");
        bonusKey = GUILayout.TextField(bonusKey.ToString());
        GUILayout.EndHorizontal();
        // Both payment commands send days as text, and the package booking also sends the bonus
        // key before it.
        if (GUILayout.Button("normal payment (only session)", new GUILayoutOption[] { GUILayout.Width(250) }))
            DebugProtocol.GetProtocol().Command("set_last_payment", days.ToString());
        if (GUILayout.Button("package payment (persists)", new GUILayoutOption[] { GUILayout.Width(250) }))
            DebugProtocol.GetProtocol().Command("add_offer_package_booking", bonusKey.ToString(), days.ToString());
        if (GUILayout.Button("reset package payments", new GUILayoutOption[] { GUILayout.Width(250) }))
            DebugProtocol.GetProtocol().Command("reset_offer_package_bookings");
        if (GUILayout.Button("print payment counter remotly", new GUILayoutOption[] { GUILayout.Width(250) }))
            DebugProtocol.GetProtocol().Command("print_payment_counters");

        GUILayout.EndScrollView();
    }


    private void UpdateCounter(string name, int value)
    {
        DebugProtocol.GetProtocol().Command("update_counter", name, value.ToString());
    }
}
