/*
 * Hosts the draw game in a content window built in code: a layout whose four content areas receive
 * the game panel, the bonus map panel, the reward log and a one-button bar, all loaded from
 * prefabs. Most public methods forward data to the matching child panel. A draw reply is held in
 * drawReply and shown after a delay once its cards are loaded, then passed to the game panel and
 * the reward log. Closing stops and resets any running game, and each frame the map panel is told
 * whether a game is active.
 */
using UnityEngine;
using Gui;
public class WoFWindowWidget : ContentWindowWidget
{
	public UILabel windowTitle = null;

    private OneTwoButtonLayout layout;

    private WoFGamePanel dradisGame;
    private WofBonusMapPanel mapPanel;
    private WofRewardLog rewardLog;

    private OneButtonBar oneButtonBar;

    private WofDrawReply drawReply;

    public AnonymousDelegate closeDelegate;

	public void Awake()
	{
		// The window type is set before content is built. InitContent runs in Awake, which Unity
		// calls during instantiation of an active object, so the children exist as soon as the
		// mediator gets the widget.
		type = WindowTypes.WoFWindow;
		InitContent();
	}

    public override void Start()
    {
        base.Start();
        PositionUtils.CenterWindowHorizontally(this);
        ReloadLanguageData();
    }

    private void InitContent()
    {
        GameObject gameObject = new GameObject("layout") { layer = base.gameObject.layer };
        layout = gameObject.AddComponent<OneTwoButtonLayout>();
        PositionUtils.CorrectTransform(base.gameObject, gameObject); 
        // The layout sits 36 units below the window origin.
        gameObject.transform.localPosition = new Vector3(0f, -36f, 0f);

        GameObject woFContentPanel = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/WoF/WoFGame");
        // ContentArea slots 0 to 3 take the game panel, bonus map, reward log and button bar, in
        // that order.
        GameObject woFContent = NGUITools.AddChild(layout.ContentArea[0], woFContentPanel);
        dradisGame = woFContent.GetComponent<WoFGamePanel>();
        woFContent.layer = layout.gameObject.layer;

	    if (woFContent == null)
	    {
            throw new System.ArgumentNullException("woFContent");
        }

        GameObject bonusMapPanel = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/WoF/WofBonusMap");
        GameObject bonusMapContent = NGUITools.AddChild(layout.ContentArea[1], bonusMapPanel);
        mapPanel = bonusMapContent.GetComponent<WofBonusMapPanel>();

        if (bonusMapContent == null)
        {
            throw new System.ArgumentNullException("bonusMapContent");
        }

        GameObject rewardLogPanel = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/WoF/WofRewardLog");
        GameObject rewardLogContent = NGUITools.AddChild(layout.ContentArea[2], rewardLogPanel);
        rewardLog = rewardLogContent.GetComponent<WofRewardLog>();

        if (rewardLogContent == null)
        {
            throw new System.ArgumentNullException("rewardLogContent");
        }
        GameObject oneButtonBarObject = (GameObject)Resources.Load("GUI/gui_2013/ui_elements/buttonbar/OneButtonBar");
        GameObject buttonBar = NGUITools.AddChild(layout.ContentArea[3], oneButtonBarObject);
        buttonBar.layer = layout.gameObject.layer;
        if (buttonBar == null)
        {
            throw new System.ArgumentNullException("buttonBar");
        }
        oneButtonBar = buttonBar.GetComponent<OneButtonBar>();

        ((OneButtonBar)oneButtonBar).Init((int)WindowSize.x - 40);
        ((OneButtonBar)oneButtonBar).SetButtonPositionX(WindowSize.x - 92);
        ((OneButtonBar) oneButtonBar).SetButtonDelegate(CloseOnButtonClick, Message.None);
		
		// Both the header close button and the bar button go through CloseOnButtonClick, so the
		// close delegate runs for either.
		CloseButton.handleClick = CloseOnButtonClick;
		CloseButton.IsEnabled = true;
    }


    public override void Close()
    {
        // forceStop is set before the reset so that a pending delayed StartGame resets instead of
        // firing a new draw.
        dradisGame.forceStop = true;
        dradisGame.ResetGame();
        base.Close();
    }


    private void CloseOnButtonClick()
    {
        if (closeDelegate != null)
        {
            closeDelegate();
        }
        Close();
    }

    public void ShowRewad(WofDrawReply reply)
    {
        drawReply = reply;
        // Waits one second before the first load check.
        Invoke("DelayShowReward", 1f);
    }

    /// <summary>
    /// Polls every 0.1 s until the cards are loaded; it waits while either list has unloaded
    /// cards, so a reply shows only once both lists are loaded.
    /// </summary>
    public void DelayShowReward()
    {
        // TrueForAll holds for an empty list, so a reply without bonus cards or items never waits
        // on them.
        bool result = drawReply.bonusMapCards.TrueForAll(part => part.Guicard.IsLoaded == true);
        bool result2 = drawReply.rewardItems.TrueForAll(part => part.itemCard.IsLoaded == true);
        if (!result || !result2)
        {
            Invoke("DelayShowReward", 0.1f);
            return;
        }

        // The game panel is updated only while it is shown, but the log records every reply.
        if (dradisGame.gameObject.activeSelf)
        {
            dradisGame.ShowReward(drawReply);
        }
        rewardLog.AddRewardMessage(drawReply);
    }

    public void SetDradisGameDetails(WofJackpotContainer jackpotItem, bool free, System.Collections.Generic.List<int> costs)
    {
        dradisGame.SetGameDetails(jackpotItem, free, costs);
    }

    public void UpdateBonusMapParts(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> dict)
    {
        mapPanel.UpdateBonusMapParts(dict);
    }

    public void UpdateLevel(byte level)
    {
        mapPanel.UpdateLevel(level);
    }

    public void UpdateCubits(uint cubits)
    {
        dradisGame.UpdateCubits(cubits);
    }

    public override void ReloadLanguageData()
    {
        base.ReloadLanguageData();
        windowTitle.text = Gui.Tools.ParseMessage("%$bgo.wof.headline%");
    }

    public void SetVisibleBonusLevel(System.Collections.Generic.List<int> visibleLevel)
    {
        mapPanel.SetVisibleBonusLevel(visibleLevel);
    }

    public override void OnWindowOpen()
    {
        base.OnWindowOpen();
        // Each opening refreshes the cubit display from the player's hold.
        UpdateCubits(Game.Me.Hold.Cubits);
    }

    public void UpdateMapInformation(System.Collections.Generic.Dictionary<int, GUICard> dictionary)
    {
        dradisGame.UpdateMapInformation(dictionary);
    }

    public void DisableFtlMissions()
    {
        mapPanel.DisableFtlMissions();
    }

    public void SetWofConfirmation(bool p)
    {
        dradisGame.SetWofConfirmation(p);
    }

    void Update()
    {
        // Runs every frame, keeping the map panel blocked for as long as a draw game is active.
        mapPanel.BlockedByActiveGame(dradisGame.ActiveGame());
    }
}
