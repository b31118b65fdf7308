using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remembers whom the player invited lately, so the same player is not invited again before
/// the timeout has passed.
/// </summary>
public class InviteTimeoutManager
{
    private const float Timeout = 30f;

    private readonly Dictionary<Player, float> expiries = new Dictionary<Player, float>();

    public void AddTimeout(Player player)
    {
        expiries[player] = Time.time + Timeout;
    }

    public void DeleteTimeout(Player player)
    {
        expiries.Remove(player);
    }

    public bool IsTimeout(Player player)
    {
        float expiry;
        return expiries.TryGetValue(player, out expiry) && Time.time < expiry;
    }

    public void Update()
    {
        List<Player> expired = new List<Player>();
        foreach (KeyValuePair<Player, float> entry in expiries)
        {
            if (Time.time >= entry.Value)
            {
                expired.Add(entry.Key);
            }
        }
        foreach (Player player in expired)
        {
            expiries.Remove(player);
        }
    }
}
