using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists what a zone rewards, beside the zone's reward icon in the zone browser.
/// </summary>
public class ZonesRewardTooltip : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI rewardsLabel;

    public void Display(ZoneCard zoneCard)
    {
        rewardsLabel.text = string.Empty;
        if (zoneCard.Rewards == null)
        {
            return;
        }
        zoneCard.Rewards.IsLoaded.AddHandler(() =>
        {
            List<string> rewards = new List<string>();
            foreach (ShipItem item in zoneCard.Rewards.Items)
            {
                rewards.Add(item.ItemGUICard.Name);
            }
            rewardsLabel.text = string.Join("\n", rewards.ToArray());
        });
    }
}
