/*
 * Shows the result of a finished sector event. Initialize writes won or lost based on the player's
 * faction. ShowReward either replaces that text with a no-reward message or shows a medal matching
 * the ranking. It then rebuilds one reward item view per reward item under the rewards root. The
 * abstract base type is shared with the task panels.
 */
using UnityEngine;

public abstract class SectorEventPanel : MonoBehaviour
{
}

public class SectorEventPanelCompletedUgui : SectorEventPanel
{

    private const string WON_TEXT = "bgo.sector_event.common.won";
    private const string LOST_TEXT = "bgo.sector_event.common.lost";
    private const string NO_REWARD = "bgo.sector_event.common.no_reward";

    [SerializeField]
    TMPro.TextMeshProUGUI resultText;
    [SerializeField]
    UnityEngine.UI.Image medalImage, medalBg;
    [SerializeField]
    TMPro.TextMeshProUGUI medalText;

    [SerializeField]
    Sprite REWARD_BRONZE_MEDAL;
    [SerializeField]
    Sprite REWARD_SILVER_MEDAL;
    [SerializeField]
    Sprite REWARD_GOLD_MEDAL;
    [SerializeField]
    Sprite REWARD_PLATINUM_MEDAL;

    [SerializeField]
    Sprite REWARD_BRONZE_MEDAL_BG;
    [SerializeField]
    Sprite REWARD_SILVER_MEDAL_BG;
    [SerializeField]
    Sprite REWARD_GOLD_MEDAL_BG;
    [SerializeField]
    Sprite REWARD_PLATINUM_MEDAL_BG;

    [SerializeField]
    GameObject rewardsRoot;

    /// <summary>
    /// Clears any child items placed under the rewards root and hides the medal until ShowReward is
    /// called.
    /// </summary>
    void Awake()
    {
        EraseRewards();
        RenderMedalItems(false);
    }

    void EraseRewards()
    {
        foreach (Transform item in rewardsRoot.transform)
        {
            Destroy(item.gameObject);
        }
    }

    public void RenderMedalItems(bool enable)
    {
        medalImage.enabled = enable;
        medalBg.enabled = enable;
        medalText.enabled = enable;
    }

    public void Initialize(SectorEventState state, Faction ownerFaction)
    {
        // Example: the player wins when the event succeeds and the player's faction owns it, or
        // when it fails and the player's faction does not own it.
        bool playerHasWon =
            (state == SectorEventState.Success && Game.Me.Faction == ownerFaction) ||
            (state == SectorEventState.Failed && Game.Me.Faction != ownerFaction);
        var text = playerHasWon ? WON_TEXT : LOST_TEXT;
        resultText.text = Gui.BsgoLocalization.Get(text);
    }

    public void ShowReward(SectorEventReward reward)
    {
        // With no ranking, the result text is replaced and the method returns, so the medal stays
        // hidden and existing items remain.
        if (reward.Ranking == SectorEventRanking.None)
        {
            resultText.text = Gui.BsgoLocalization.Get(NO_REWARD);
            return;
        }
        RenderMedalItems(true);
        // The localization key is built from the ranking's name. Example: Gold gives
        // "bgo.sector_event.common.reward.gold".
        var text = "bgo.sector_event.common.reward." + reward.Ranking.ToString().ToLowerInvariant();
                
        switch (reward.Ranking)
        {
            case SectorEventRanking.Bronze:
                medalImage.sprite = REWARD_BRONZE_MEDAL;
                medalBg.sprite = REWARD_BRONZE_MEDAL_BG;
                break;
            case SectorEventRanking.Silver:
                medalImage.sprite = REWARD_SILVER_MEDAL;
                medalBg.sprite = REWARD_SILVER_MEDAL_BG;
                break;
            case SectorEventRanking.Gold:
                medalImage.sprite = REWARD_GOLD_MEDAL;
                medalBg.sprite = REWARD_GOLD_MEDAL_BG;
                break;
            case SectorEventRanking.Platinum:
                medalImage.sprite = REWARD_PLATINUM_MEDAL;
                medalBg.sprite = REWARD_PLATINUM_MEDAL_BG;
                break;
            // Any other ranking is only logged. The medal is still shown with whatever sprites it
            // already had, and the items are still built.
            default:
                Debug.LogError("ERROR IN GUI SECTOR EVENT COMPLETED");
                break;
        }

        medalText.text = Gui.BsgoLocalization.Get(text).ToUpperInvariant();

        EraseRewards();

        foreach (var itemObj in reward.Items)
        {
            var item = UguiTools.CreateChild<SectorEventRewardItemUgui>("AccordeonSidebarRight/SectorEventRewardItemUgui", rewardsRoot.transform);
            // ItemCountable items show their count; every other item shows an amount of 1.
            string amount = ((itemObj is ItemCountable) ? (itemObj as ItemCountable).Count.ToString() : "1");
            item.SetContent(itemObj.ItemGUICard, amount);
        }
    }
}
