using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wheel of fortune's list of what the last draws brought, newest first.
/// </summary>
public class WofRewardLog : MonoBehaviour
{
    private const int MaxLines = 10;

    [SerializeField]
    private UILabel logLabel;

    private readonly List<string> lines = new List<string>();

    public void AddRewardMessage(WofDrawReply reply)
    {
        List<string> names = new List<string>();
        foreach (var reward in reply.rewardItems)
        {
            names.Add(reward.itemCard.Name);
        }
        lines.Insert(0, string.Join(", ", names.ToArray()));
        if (lines.Count > MaxLines)
        {
            lines.RemoveAt(MaxLines);
        }
        logLabel.text = string.Join("\n", lines.ToArray());
    }
}
