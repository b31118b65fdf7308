/*
 * Hosts short-lived notifications in one centred, mouse-transparent panel that is created and
 * registered the first time it is needed. Show trims older children, adds the new one and stacks
 * all children vertically. The other static helpers either defer popups through
 * Game.DelayedActions or pass an upgrade result to an open GuiUpgrading form.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

public class NotificationManager : GuiPanel
{
    public NotificationManager()
    {
        MouseTransparent = true;
        Align = Align.MiddleCenter;
    }

    public static void Show(GuiElementBase dialog)
    {
        NotificationManager nm = Game.GUIManager.Find<NotificationManager>();
        if (nm == null)
        {
            nm = new NotificationManager();
            Game.RegisterDialog(nm, true);
        }

        // Children are removed while the loop counts up, so each removal shrinks Count as i grows.
        for (var i = 0; i < nm.Children.Count - 2; i++)
        {
            nm.Children[i].RemoveThisFromParent();
        }

        nm.AddChild(dialog, Align.MiddleCenter);
        for (int i = 0; i < nm.Children.Count; i++)
        {
            // Children are spaced by the new dialog's height plus 10, starting at -200. With a
            // 60-pixel dialog, i = 0, 1, 2 land at -200, -130 and -60.
            nm.Children[i].PositionY = -200 + i * (10 + dialog.SizeY);
        }
    }

    public static void ShowDailyLoginBonus(uint bonusLevel, List<uint> guids)
    {
        List<RewardCard> rewards = guids.ConvertAll(delegate(uint guid)
                                               {
                                                   return
                                                       (RewardCard)
                                                       Game.Catalogue.FetchCard(guid, global::CardView.Reward);
                                               });
        // Card lookups happen now; only the popup itself is deferred.
        Game.DelayedActions.Add(() =>{GuiDailyBonusInfo.Show((int)bonusLevel, rewards);    return true; });
    }
    
    public static void ShowDeathPaymentBonus(GUICard guiCard, RewardCard rewardCard, uint discountAmount)
    {
        Game.DelayedActions.Add(
            () =>
                {
                    GuiDeathPopup.Show(guiCard, rewardCard, discountAmount);
                    return true;
                }
            );
    }

    public static void ShowSystemUpgradeResult(bool successful)
    {
        GuiUpgrading upgradingForm = Game.GUIManager.Find<GuiUpgrading>();
        // Does nothing when no upgrade form is open.
        if (upgradingForm != null) upgradingForm.success = successful;
    }
}
