using UnityEngine;

public class HudIndicatorMedalsNgui : HudIndicatorBaseComponentNgui, IHudIndicatorMedal, IReceivesSpaceObject
{
	private UITableWidget tableWidget;
	private UIWidget anchorWidget;
	private PlayerAwardsAtlasLinker atlasLinker;
	private SpaceObject spaceObject;


	#region Init
    protected override void ResetComponentStates()
    {
		spaceObject = null;
    }


	protected override void Awake()
    {
        base.Awake();
		atlasLinker = PlayerAwardsAtlasLinker.Instance;
    }
	#endregion Init

	public void AnchorToTop(UIWidget widget)
	{
		anchorWidget = widget;
	}

	protected override void SetColoring()
	{
		// no need for colors. all icons should have their own colors by design.
		return;
	}

	public override bool RequiresScreenBorderClamping()
	{
		return false; // no need to clamp, medals can just lay beyond bracket borders
	}

	public override bool RequiresAnimationNgui
	{
		//Prevents that the Indicator is rendered for one frame because this class is disabled!
		get { return false; }
	}

	/// <summary>
	/// Medals show only for ships in scanner range or selected, and only when on screen.
	/// </summary>
	protected override void UpdateView()
	{
		// show medals only scanned or selected ships
		bool activeState = (InScannerRange || IsSelected) && InScreen;
		gameObject.SetActive(activeState);
	}

	public void OnSpaceObjectInjection(SpaceObject spaceObject)
	{
		this.spaceObject = spaceObject;
		UpdateMedals();
	}

	/// <summary>
	/// Rebuilds the medal row from scratch on every call; entities that are not player ships are
	/// ignored.
	/// </summary>
	public void UpdateMedals()
	{
		PlayerShip playerShip = spaceObject as PlayerShip;
		if(playerShip == null)
		{
			return;
		}

		Player player = playerShip.Player;

		// destroy old medals
		if (tableWidget != null)
		{
			Destroy(tableWidget.gameObject);
		}

		// add and setup new medals
		tableWidget = NGUITools.AddChild<UITableWidget>(gameObject);
		// Horizontal row with 32 by 28 cells, centered.
		tableWidget.SetLayout(UITableWidgetLayout.Horizontal,
		                      new Vector2(32f, 28f),
		                      UIOrigin.Centered);
		var sizeToCenter = 0;

		// The PvP medal is hidden while the local player is inside a tournament.
		if (player.PvpMedal != PvpMedal.None && !Game.Me.IsInsideTournament)
		{
			sizeToCenter += AddAward(atlasLinker.GetPvpMedal(player.PvpMedal, player.Faction));
		}

		if (player.TournamentMedal != TournamentMedal.NONE)
		{
			sizeToCenter += AddAward(atlasLinker.GetTournamentMedal(player.TournamentMedal));
		}

		if (player.TournamentIndicator != TournamentIndicator.NONE)
		{
			sizeToCenter += AddAward(atlasLinker.GetTournamentIndicator(player.TournamentIndicator));
		}

		if (player.Nemesis)
		{
			sizeToCenter += AddAward("Award_Tournament_Nemesis");
		}

		tableWidget.Reposition();

		// if tableWidget has no children destroy it. It's better than checking every unpredictable case where
		// the tableWidget has no children.
		if (sizeToCenter == 0)
		{
			Destroy(tableWidget.gameObject);
			tableWidget = null;
			return;
		}

		tableWidget.AnchorTo(anchorWidget, UIAnchor.Side.Top, 0, 0);
	}

	/// <summary>
	/// Returns the added sprite's width, or 0 when no atlas name is given, so callers can tell
	/// whether anything was added.
	/// </summary>
	private int AddAward(string atlasString)
	{
		if (string.IsNullOrEmpty(atlasString))
		{
			return 0;
		}

		UISprite sprite = tableWidget.gameObject.AddSprite(atlasLinker.Atlas, atlasString, true, string.Empty);

		return sprite.width;
	}
}
