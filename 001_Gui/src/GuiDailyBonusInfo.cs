using System.Collections.Generic;
using Gui;
using UnityEngine;

// The daily login bonus: the rewards are listed per day of the login streak, and the player is
// shown the one of the streak day reached.
public static class GuiDailyBonusInfo
{
    public static void Show(int bonusLevel, List<RewardCard> rewards)
    {
        if (rewards == null || rewards.Count == 0)
        {
            return;
        }
        RewardCard reward = rewards[Mathf.Clamp(bonusLevel - 1, 0, rewards.Count - 1)];
        string title = BsgoLocalization.Get("%$bgo.daily_bonus.title%", bonusLevel);
        Game.RegisterDialog(new GuiRewardNotification(title, reward, Game.DelayedActions.Awake), true);
    }
}
