/*
 * Fills the FTL mission result dialog from an FtlResultContainer. Init writes the numbers, rank
 * text, medal sprite and medal colour, and wires the close button to hide the dialog. Start loads
 * the localized captions, tints the scroll bar and schedules DelayRewardItems, which waits until
 * every reward item has loaded before building the reward list. Init therefore has to be called
 * before that scheduled call runs, or no rewards are shown.
 */
using System;
using UnityEngine;


internal class FtlResultScreenDialogBoxContent : MonoBehaviour, ILocalizeable
{
    [SerializeField] private UILabel enemysKilledNumber;
    [SerializeField] private UILabel enemysKilledText;
    [SerializeField] private UILabel missionTimeNumber;
    [SerializeField] private UILabel missionTimeText;
    [SerializeField] private UILabel wavesCompleteText;
    [SerializeField] private UILabel wavesCompleteNumber;
    [SerializeField] private UISprite medalIcon;
    [SerializeField] private UILabel medaltext;
    [SerializeField] private UISprite medalBackground;
    [SerializeField] private OneButtonDialogBar buttonBar;
    [SerializeField] private UILabel missionSummaryText;
    [SerializeField] private GameObject rewardList;
    [SerializeField] private WindowCloseButtonWidget closeButton;
    FtlResultContainer result;
    
    private void Start()
    {
        ReloadLanguageData();
        // Rewards are built on a timer rather than here because their items may still be loading;
        // see DelayRewardItems.
        Invoke("DelayRewardItems", 0.2f);
        ScrollBarWidget sbw = GetComponentInChildren<ScrollBarWidget>();
        foreach (UISprite sprite in sbw.GetComponentsInChildren<UISprite>())
        {
            sprite.color = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);;
        }
    }

    private static Gui.AnonymousDelegate bbt;

    public void Init(FtlResultContainer info)
    {
        result = info;
        // Shows progress as completed over maximum; for example, 3 and 5 give "3 / 5".
        wavesCompleteNumber.text = info.WavesCompleted + " / " + info.MaxWaves;
        enemysKilledNumber.text = info.EnemysKilled.ToString();
        missionTimeNumber.text = Utils.FormatTime3((int)info.MissionTime);
        // Both the localization key and the sprite name come from the lower-cased rank name. For
        // example, FtlRanks.Gold yields the key bgo.wof.result_rank_gold and the sprite
        // icon_medal_gold, so every rank needs a matching key and sprite.
        medaltext.text = Gui.Tools.ParseMessage("%$bgo.wof.result_rank_" + info.Rank.ToString().ToLower() + "%");
        medalIcon.spriteName = "icon_medal_"+ info.Rank.ToString().ToLower();
        SetMedalBgColor(info.Rank);


        closeButton.handleClick = () => { FacadeFactory.GetInstance().SendMessage(Message.HideDialogBox); };
    }

    private void SetMedalBgColor(FtlRanks rank)
    {
        // White stays in place for any rank not listed below.
        Color medalBgColor = Color.white;
        switch (rank)
        {
            case FtlRanks.Bronze:
                medalBgColor = ColorManager.currentColorScheme.Get(WidgetColorType.MEDAL_BRONZE);
                break;
            case FtlRanks.Silver:
                medalBgColor = ColorManager.currentColorScheme.Get(WidgetColorType.MEDAL_SILVER);
                break;
            case FtlRanks.Gold:
                medalBgColor = ColorManager.currentColorScheme.Get(WidgetColorType.MEDAL_GOLD);
                break;
            case FtlRanks.Platinum:
                medalBgColor = ColorManager.currentColorScheme.Get(WidgetColorType.MEDAL_PLATINUM);
                break;
        }
        medalBackground.color = medalBgColor;
    }

    public void ReloadLanguageData()
    {
        enemysKilledText.text = Gui.Tools.ParseMessage("%$bgo.wof.result_enemys_killed%");
        missionTimeText.text = Gui.Tools.ParseMessage("%$bgo.wof.result_mission_time%");
        wavesCompleteText.text = Gui.Tools.ParseMessage("%$bgo.wof.result_waves_complete%");
        missionSummaryText.text = Gui.Tools.ParseMessage("%$bgo.wof.mission_summary%");
    }

    public void DelayRewardItems()
    {
        // Returns without building anything if Init has not run yet or there is no reward list.
        if(result == null || result.RewardList == null) return;
        foreach (ShipItem item in result.RewardList)
        {
            if (!item.IsLoaded)
            {
                // If any item is still loading, this method reschedules itself 0.1 seconds later
                // and adds nothing until all items are loaded.
                Invoke("DelayRewardItems", 0.1f);
                return;
            }
        }
        rewardList.SetActive(true);
        foreach (ShipItem item in result.RewardList)
        {
            GameObject itemListElementGo = NGUITools.AddChild(rewardList, Resources.Load("GUI/gui_2013/ui_elements/general/ItemListElement") as GameObject);
            ItemListElement itemListElement = itemListElementGo.GetComponent<ItemListElement>();

            if (itemListElement != null)
            {
                // Items that are not countable show a count of 1.
                uint itemCount = 1;
                if(item is ItemCountable) itemCount = (item as ItemCountable).Count;
                itemListElement.SetItem(item.ItemGUICard, itemCount, 505);
            }
        }
        // Once the elements are added, the grid is repositioned and the scroll view reset to
        // account for the new children.
        rewardList.GetComponent<UIGrid>().Reposition();
        rewardList.GetComponent<UIScrollView>().ResetPosition();
    }
    
    
    public OneButtonDialogBar ButtonBar
    {
        get
        {
            return buttonBar;
        }
    }
}
