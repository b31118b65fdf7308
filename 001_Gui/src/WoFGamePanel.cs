/*
 * Runs a target-picking draw game: the player selects up to six of thirteen generated target
 * buttons, picks a round count from the drop-down, sees the price and fires. InitPanel builds the
 * buttons, and each one calls back AddActiveTarget or RemoveActiveTarget. Those calls move buttons
 * between activeTargets and inactiveTargets, light the nuke indicators, reprice the selection and
 * enable firing. Firing passes through CheckCubits and an optional confirmation to StartGame,
 * which locks the board and requests a draw for the selected count. ShowReward reveals the results
 * and either schedules the next round or ends the game, and ResetGame restores the selection
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

public class WoFGamePanel : NguiWidget, ILocalizeable
{
	
	[SerializeField]
	private UILabel title = null;

    //new gameboard
    [SerializeField]
    private List<WoFGameTargetButton> allTargets = null;

    [SerializeField]
    private List<WoFGameTargetButton> inactiveTargets = null;

    [SerializeField]
    public List<WoFGameTargetButton> activeTargets = null;
    
    [SerializeField]
    private ButtonWidget fireButton = null;

	[SerializeField]
    private  UILabel costLabel = null;

    [SerializeField]
    private GameObject enemyTargets;

    [SerializeField]
    private ButtonWidget helpButton = null;

    [SerializeField]
    private UILabel cubitsLabel = null;

    [SerializeField]
    private UILabel targetCountLabel = null;

    [SerializeField]
    private UILabel cubitsDescLabel = null;

	[SerializeField]
	private UILabel targetsDescLabel = null;

	[SerializeField]
	private UILabel roundsLabel = null;

	[SerializeField]
	private UILabel jackpotLabel = null;

    [SerializeField]
    private UILabel jackpotName = null;

    [SerializeField]
    private ItemIcon jackpotItem = null;

    [SerializeField]
	private UIPopupList dropDown;	
	
	/// <summary>
	/// Rounds left to play. It is set from the drop-down whenever the selection changes and
	/// decremented by ShowReward after each round.
	/// </summary>
	public int roundCount =0;
	
	/// <summary>
	/// When true, the next StartGame resets the board instead of drawing. It is set after the last
	/// round and by the window's Close, and cleared by CheckCubits.
	/// </summary>
	public bool forceStop = false;
	/// <summary>
	/// True from StartGame until ResetGame or EnableButton runs.
	/// </summary>
	private bool activeGame = false;

    /// <summary>
    /// Price of one round for n selected targets sits at index n - 1, as given by SetGameDetails.
    /// </summary>
    private List<int> costsPerStep;

    [SerializeField]
    private List<WofGameNukeState> nukes = new List<WofGameNukeState>();

    private int currentPrice = 0;

    /// <summary>
    /// Discount flag set by SetGameDetails and by each draw reply, and cleared when a game starts.
    /// </summary>
    private bool isWofFree;

    private uint cubitCount;

    private bool showWofConfirmation = true;

    /// <summary>
    /// Board cells in grid units, one per button; InitPanel scales them by FIELD_SIZE.
    /// </summary>
    private readonly List<Vector3> buttonPositions = new List<Vector3>()
    {
        new Vector3(5, 1),
        new Vector3(2, 0),
        new Vector3(8, 0),
        new Vector3(0, 1),
        new Vector3(10, 1),
        new Vector3(2, 3),
        new Vector3(5, 3),
        new Vector3(8, 3),
        new Vector3(1, 5),
        new Vector3(9, 5),
        new Vector3(4, 6),
        new Vector3(6, 6),
        new Vector3(5, 8)
    };

    private const float FIELD_SIZE = 40f;

    private Dictionary<int,string> mapIdFrameIndex = new Dictionary<int, string>();

    /// <summary>
    /// These hold localization keys until ReloadLanguageData overwrites each with its parsed text.
    /// </summary>
    private string TARGETS = "%$bgo.wof.select_targets%";
    private string FIRE = "%$bgo.wof.dradis_fire%";
	private string COSTS_FIRST = "%$bgo.wof.total_cost%";
    private string COSTS_LAST = "%$bgo.common.cubits_c%";
    private string RELOAD = "%$bgo.wof.dradis_reload%";
	private string FREE = "%$bgo.wof.free%";
	
    public void ReloadLanguageData()
    {
		title.text = Gui.Tools.ParseMessage("%$bgo.wof.dradis%").ToUpper();
		
		TARGETS = Gui.Tools.ParseMessage(TARGETS).ToUpper();
        FIRE = Gui.Tools.ParseMessage(FIRE);
        COSTS_FIRST = Gui.Tools.ParseMessage(COSTS_FIRST);
        COSTS_LAST = Gui.Tools.ParseMessage(COSTS_LAST);
        RELOAD = Gui.Tools.ParseMessage(RELOAD);
		FREE = Gui.Tools.ParseMessage(FREE);

        cubitsDescLabel.text = Gui.Tools.ParseMessage("%$bgo.common.cubits_c%").ToUpper();
        targetsDescLabel.text = Gui.Tools.ParseMessage("%$bgo.wof.dradis_selected_target%").ToUpper();
        jackpotLabel.text = Gui.Tools.ParseMessage("%$bgo.wof.jackpot_headline%").ToUpper();
		roundsLabel.text = Gui.Tools.ParseMessage("%$bgo.wof.rounds%");

		// Both start on the select-targets prompt because nothing is selected yet.
		fireButton.TextLabel.text = TARGETS;

		costLabel.text = TARGETS;		
    }


    public override void Start()
    {
        base.Start();
        InitPanel();
       
        helpButton.handleClick = ShowHelp;
        ReloadLanguageData();
    }

    public void OnEnable()
    {
        // Each time the panel is shown, firing stays off until a target is selected.
        fireButton.IsEnabled = false;
    }

    public void InitPanel()
    {
        allTargets = new List<WoFGameTargetButton>();
        activeTargets = new List<WoFGameTargetButton>();
        
        // Fire first goes to the cubit check. StartGame swaps this handler to ResetGame, and
        // ResetGame swaps it back.
        fireButton.handleClick = CheckCubits;
        fireButton.IsEnabled = false;

        //set targetCounter
        targetCountLabel.text = "0/6";

        //target buttons
        GameObject targetButton =
            (GameObject) Resources.Load("GUI/gui_2013/ui_elements/WoF/WoFGameTargetButton");

        if (targetButton != null)
        {
            for (int i = 0; i < buttonPositions.Count; i++)
            {
                GameObject button = NGUITools.AddChild(enemyTargets, targetButton);
                button.SetActive(true);
                // Grid units become local offsets, with y negated so rows run downwards. Example:
                // cell (5, 1) lands at (200, -40).
                button.transform.localPosition = new Vector3(buttonPositions[i].x * FIELD_SIZE, buttonPositions[i].y * -1*FIELD_SIZE);
                WoFGameTargetButton script = button.GetComponent<WoFGameTargetButton>();
                script.gamePanel = this;

                // Targets show the other side's icon: Colonial players get cylon icons, all others
                // get human icons.
                if (Game.Me.Faction == Faction.Colonial)
                {
                    script.iconName = "dradis_cylon_icon";
                    script.iconActivName = "dradis_cylon_icon_activ";
                }
                else
                {
                    script.iconName = "dradis_human_icon";
                    script.iconActivName = "dradis_human_icon_activ";
                }


                allTargets.Add(script);
            }
            // All buttons start unselected.
            inactiveTargets = new List<WoFGameTargetButton>(allTargets);
        }
    }

    public void AddActiveTarget(WoFGameTargetButton target)
    {
        activeTargets.Add(target);
        inactiveTargets.Remove(target);

        targetCountLabel.text = activeTargets.Count+"/6";
        OnSelectionChange();
        fireButton.TextLabel.text = FIRE;
        if (!fireButton.IsEnabled)
        {
            fireButton.IsEnabled = true;
        }
        CheckActiveCount();
        // Lights the indicator for this selection; with three targets selected that is nukes[2].
        nukes[activeTargets.Count - 1].SetActive();
    }

    public void OnSelectionChange()
    {
        if (activeTargets.Count > 0)
        {
            // Drop-down values look like "3x"; the x is stripped and the rest is parsed as the
            // round count.
            int rounds = System.Convert.ToInt32(dropDown.value.Replace("x", string.Empty));
            roundCount = rounds;
            // The price is the per-round cost for the selected count times the rounds, less a free
            // discount. With one target the discount is a whole round; with more, it is the gap to
            // the next lower count. Example with costs 10 and 18: two targets at 3x give 54 - 8 =
            // 46, and one target at 1x gives 10 - 10 = 0, shown as free.
            currentPrice = costsPerStep[activeTargets.Count - 1] * rounds;
            
            if(isWofFree && activeTargets.Count == 1)
                currentPrice -= costsPerStep[activeTargets.Count - 1];
            
            if (isWofFree && activeTargets.Count > 1) //getting 2 or more items
                currentPrice -= costsPerStep[activeTargets.Count - 1] - costsPerStep[activeTargets.Count - 2];
            
            if (currentPrice == 0)
                costLabel.text = FREE;
			else
                costLabel.text = COSTS_FIRST + currentPrice + " " + COSTS_LAST;
        }
        else
            costLabel.text = TARGETS;
        

    }

    public void RemoveActiveTarget(WoFGameTargetButton target)
    {
        activeTargets.Remove(target);
        inactiveTargets.Add(target);

        targetCountLabel.text = activeTargets.Count + "/6";
        OnSelectionChange();
        if (activeTargets.Count <= 0)
        {
            fireButton.IsEnabled = false;
            fireButton.TextLabel.text = TARGETS;
        }
        CheckActiveCount();
        // After removal the count equals the index of the indicator lit last, so that one goes
        // dark; going from three targets to two turns off nukes[2].
        nukes[activeTargets.Count].SetDefault();
        
    }

    public void CheckActiveCount()
    {
        // At the cap every unselected button is disabled, so no seventh can be picked.
        if (activeTargets.Count == 6)
        {
            foreach (var target in inactiveTargets)
            {
                target.IsEnabled = false;
            }
        }
        else
        {
            // Otherwise the first unselected button stands for all of them: if it is disabled, the
            // whole list is re-enabled.
            if (!inactiveTargets[0].IsEnabled)
            {
                foreach (var target in inactiveTargets)
                {
                    target.IsEnabled = true;
                }
            }
        }
    }

    public void CheckCubits()
    {
        // Clears a stop left from the previous game so that StartGame will draw.
        forceStop = false;
        
        // A shortfall opens a dialog whose callback resets the board.
        if (cubitCount < currentPrice)
        {
            DialogBoxFactoryNgui.CreateNotEnoughCubitsDialogBox(ResetGame);
            return;
        }
        // The dialog shows price and round count. Confirming calls StartGame, cancelling calls
        // ResetGame, and its toggle is tied to the ShowWofConfirmation setting.
        if (showWofConfirmation)
        {
            DialogBoxFactoryNgui.CreateSimpleToggleSettingDialog(Gui.Tools.ParseMessage("%$bgo.wof.confirmation_text%", currentPrice,
                    System.Convert.ToInt32(dropDown.value.Replace("x", string.Empty))), StartGame, ResetGame,
                UserSetting.ShowWofConfirmation, Gui.Tools.ParseMessage("%$bgo.wof.headline%"), null, null);
            return;
        }
        StartGame();
        
    }

    public void StartGame()
    {
        // StartNextRound also enters here for each later round. If forceStop was set meanwhile,
        // the board is reset instead of drawing again.
        if (forceStop == false)
        {
            // From here the fire button resets the board; it stays disabled until EnableButton
            // runs after the last round.
            fireButton.handleClick = ResetGame;
            fireButton.TextLabel.text = RELOAD;
            fireButton.IsEnabled = false;

            dropDown.gameObject.GetComponent<DropDownWidget>().IsEnabled = false;
            dropDown.enabled = false;
            dropDown.GetComponent<Collider>().enabled = false;

            foreach (var target in activeTargets)
            {
                target.Vanish();
            }

            foreach (var target in allTargets)
            {
                target.IsEnabled = false;
            }

            // Every indicator shows as used, not only the selected ones.
            foreach (WofGameNukeState nuke in nukes)
            {
                nuke.SetUsed();
            }
            
            // One draw request for the number of selected targets; the result comes back through
            // the window as ShowReward.
            WofProtocol.GetProtocol().RequestWofDraw(activeTargets.Count);
            
            //if wof was free = used
            if (isWofFree) isWofFree = false;

            activeGame = true;
        }
        else
        {
            forceStop = false;
            ResetGame();
        }
    }

    public void ResetGame()
    {
        // Returns everything to the selection state: handlers restored, drop-down back to 1x, all
        // targets unselected and enabled, indicators at default, price zero.
        fireButton.handleClick = CheckCubits;
        fireButton.TextLabel.text = TARGETS;
        fireButton.IsEnabled = false;
        
        dropDown.gameObject.GetComponent<DropDownWidget>().IsEnabled = true;
        dropDown.enabled = true;
        dropDown.GetComponent<Collider>().enabled = true;

        foreach (var target in allTargets)
        {
            target.ResetToDefault();
            target.IsEnabled = true;
        }

        foreach (WofGameNukeState nuke in nukes)
        {
            nuke.SetDefault();
        }

        activeTargets.Clear();
        // A fresh copy, so later selection changes leave allTargets untouched.
        inactiveTargets = new List<WoFGameTargetButton>(allTargets);

        currentPrice = 0;
        costLabel.text = TARGETS;
        targetCountLabel.text = "0/6";
        dropDown.value = "1x";

        activeGame = false;
    }
    
    public void SetGameDetails(WofJackpotContainer jackpot, bool free, List<int> costs)
    {
        // Costs must arrive before any target is selected, because OnSelectionChange indexes them.
        this.costsPerStep = costs;
        this.isWofFree = free;
        SetJackpot(jackpot);
    }

    private void ShowHelp()
    {
        FacadeFactory.GetInstance().SendMessage(Message.ShowHelpScreen, HelpScreenType.DradisContact);
    }

    public void SetJackpot(WofJackpotContainer jackpot)
    {
        // Item jackpots read as name x amount; any other type uses the map text with the amount.
        if (jackpot.type == WofProtocol.JackpotType.Item)
        {
            jackpotName.text = Gui.Tools.ParseMessage(jackpot.guiCard.Name) + " x " + jackpot.amount;
        }
        else
        {
            jackpotName.text = Gui.Tools.ParseMessage(jackpot.guiCard.Name) + " " + Gui.Tools.ParseMessage("%$bgo.wof.jackpot_map%", jackpot.amount);
        }
        jackpotItem.SetGUICard(jackpot.guiCard);
    }


    public void ShowReward(WofDrawReply reply)
    {
        // Ignored while the panel is hidden or after a reset has emptied the selection.
        if (!gameObject.activeSelf || this.activeTargets.Count ==0) return;
        SetJackpot(reply.jackpot);
        this.isWofFree = reply.freeWofGame;
        int linear = 0;
        bool isMap = false;
	    // Reward items fill selected targets from the first, and linear ends one past the last
	    // filled slot. Example: three targets and two items fill slots 0 and 1, leaving linear at
	    // 2.
	    for (int i = 0; i < reply.rewardItems.Count; i++)
	    {
	      
            this.activeTargets[i].item.SetGUICard(reply.rewardItems[i].itemCard);
		    linear = i+1;
	    }

        // Bonus map cards that are not the jackpot continue from linear; a jackpot card only sets
        // isMap.
        for (int i = 0; i < reply.bonusMapCards.Count; i++)
        {
            if (!reply.bonusMapCards[i].JackpotItem)
            {
                this.activeTargets[linear++].item.SetGUICard(reply.bonusMapCards[i].Guicard);
            }
            else
            {
                isMap = true;
            }
        }

        // A jackpot map card goes on the last selected target, over whatever that slot received.
        if (isMap)
        {
          
            activeTargets[activeTargets.Count - 1].item.SetGUICard(reply.jackpot.guiCard);
        }

        foreach (var target in this.activeTargets)
        {
            target.StartShowItem();
        }

        // With rounds left, the revealed targets reset after 2 s, and StartNextRound calls
        // StartGame one second later.
        if (this.roundCount > 1)
        {
            this.roundCount--;

		    Invoke("StartNextRound", 2f);
        }
        else
        {
			// On the last round, the stop flag makes any further StartGame reset, and the fire
			// button, now labelled reload, is re-enabled after 2.5 s.
			forceStop = true;
            Invoke("EnableButton", 2.5f);
        }
		
    }

    private void StartNextRound()
    {
        // Keeps the same selection: each button loses its revealed item but is marked active
        // again.
        foreach (var target in this.activeTargets)
        {
            target.ResetToDefault();
            target.IsActive = true;
        }

        Invoke("StartGame", 1f);
    }

    /// <summary>
    /// Ends the game state without resetting the board; a click then runs ResetGame.
    /// </summary>
    private void EnableButton()
    {
        fireButton.IsEnabled = true;
        activeGame = false;
    }

    public void UpdateCubits(uint cubits)
    {
        cubitCount = cubits;
        cubitsLabel.text = cubitCount.ToString();
    }

    public void UpdateMapInformation(Dictionary<int, GUICard> dictionary)
    {
        // Replaced wholesale, keyed by map id, holding each card's frame index as text.
        mapIdFrameIndex.Clear();
        foreach (KeyValuePair<int, GUICard> valuePair in dictionary)
        {
             mapIdFrameIndex.Add(valuePair.Key, valuePair.Value.FrameIndex.ToString());
        }
    }

    public void SetWofConfirmation(bool p)
    {
        // When false, CheckCubits starts the game without asking.
        showWofConfirmation = p;
    }

    public bool ActiveGame()
    {
        // Polled every frame by the window to block the bonus map panel during a game.
        return activeGame;
    }
}
