/*
 * Drives the single center-bar button, which switches between dock, undock and launch-strikes
 * modes. Callers push state through OnTargetChanged, DockingRequested, ShowUndock, HideUndock,
 * ShowLaunchStrikes and Reinitialize. Each of these ends in UpdateState, which recomputes the
 * mode, label, enabled state, click handler and icon tint from scratch. Update polls every 0.5 s
 * to count down a pending dock delay or to notice the target's dock eligibility changing. As an
 * input listener, it also cancels a docking in progress on the CancelJump action.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DockingButton : MonoBehaviourInputListener, IGUIRenderable
{
	private const float UPDATE_DELAY = 0.5f;

	private const string DOCK_TEXT = "%$bgo.etc.dock%";

	private const string UNDOCK_TEXT = "%$bgo.RoomGUI.gui_undock_layout.label%";

	private const string LAUNCH_STRIKES_TEXT = "%$bgo.carrier.launch_all_strikes%";

	public Sprite cylonDockIcon;

	public Sprite colonialDockIcon;

	public Image icon;

	public TextMeshProUGUI buttonLabel;

	public GameObject viewObject;

	public CustomUguiButton button;

	private LayoutElement layoutElement;

	private SpaceObject target;

	private float dockDelay;

	private bool dockState;

	private bool undockState;

	private bool launchStrikesState;

	private bool showView;

	private float updateTimer;

	public bool IsRendered
	{
		get
		{
			return viewObject.activeSelf;
		}
		// Shown only when the caller asks for it and UpdateState found a mode; when hidden, the
		// layout size drops to 0 so the bar leaves no gap.
		set
		{
			bool flag = value && showView;
			LayoutElement.preferredWidth = (flag ? 120 : 0);
			LayoutElement.preferredHeight = (flag ? 64 : 0);
			viewObject.SetActive(flag);
		}
	}

	public LayoutElement LayoutElement
	{
		get
		{
			// Looked up on first access and cached.
			return layoutElement ?? (layoutElement = GetComponent<LayoutElement>());
		}
	}

	public bool IsBigWindow => false;

	private void Awake()
	{
		HandleKeyboardInput = true;
	}

	public void OnTargetChanged(ISpaceEntity target)
	{
		this.target = (target as SpaceObject);
		UpdateState();
	}

	public void SetFaction(Faction faction)
	{
		button.normalColor = (button.hoverColor = ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_NORMAL));
		icon.sprite = ((faction == Faction.Colonial) ? colonialDockIcon : cylonDockIcon);
	}

	public void DockingRequested(float dockDelay)
	{
		this.dockDelay = dockDelay;
		UpdateState();
	}

	public void ShowUndock()
	{
		undockState = true;
		UpdateState();
	}

	public void HideUndock()
	{
		undockState = false;
		UpdateState();
	}

	public void ShowLaunchStrikes(bool show)
	{
		launchStrikesState = show;
		UpdateState();
	}

	public void Reinitialize(GameLevel level)
	{
		SpaceLevel spaceLevel = level as SpaceLevel;
		if (spaceLevel != null)
		{
			if (!Game.Me.Anchored)
			{
				undockState = false;
			}
			if (Game.Me.Party.Anchored.ContainsKey(Game.Me.ServerID))
			{
				launchStrikesState = (Game.Me.Party.Anchored[Game.Me.ServerID].Count > 0);
			}
		}
		UpdateState();
	}

	private void Update()
	{
		if (!(updateTimer > Time.time))
		{
			updateTimer = Time.time + 0.5f;
			// The dock delay counts down by the poll interval: a delay of 3 reaches 0 after six
			// ticks, about 3 s, and the button then becomes enabled.
			if (dockDelay > 0f)
			{
				dockDelay -= 0.5f;
				UpdateState();
			}
			else if (target != null)
			{
				// Refreshes only when the target's dock eligibility differs from the cached
				// dockState.
				bool flag = dockState;
				bool flag2 = target.CanDock(true);
				if (flag2 != flag)
				{
					UpdateState();
				}
			}
		}
	}

	private void UpdateState()
	{
		dockState = false;
		if (target != null)
		{
			dockState = target.CanDock(true);
		}
		// A pending dock delay keeps dock mode on even when the target currently reports that it
		// cannot dock.
		dockState |= dockDelay > 0f;
		showView = (dockState || undockState || launchStrikesState);
		IsRendered = showView;
		// When set, the label shows a countdown instead of text and the button is disabled.
		bool flag = false;
		System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(0.0);
		if (dockState)
		{
			flag = (dockDelay > 0f);
			timeSpan = System.TimeSpan.FromSeconds(dockDelay);
			buttonLabel.text = Gui.BsgoLocalization.Get("%$bgo.etc.dock%").ToUpperInvariant();
			button.Enabled = (dockDelay <= 0f);
			// Docking is blocked during an active galaxy-map jump when the target is a player
			// ship.
			if (target is PlayerShip && GalaxyMapMain.JumpActive)
			{
				button.Enabled = false;
			}
			button.ClickHandler = delegate
			{
				if (Game.Me.ActiveShip.IsCapitalShip)
				{
					// A capital ship must confirm in a dialog box first, and only Ok docks.
					MessageBoxFactory.CreateDialogBox(BsgoCanvas.Windows).SetContent(delegate(MessageBoxActionType actionType)
					{
						if (actionType == MessageBoxActionType.Ok)
						{
							SpaceLevel.GetLevel().Dock();
						}
					}, "%$bgo.etc.undock_capital_ship_confirmation_title%", "%$bgo.etc.undock_capital_ship_confirmation%", 0u);
				}
				else
				{
					SpaceLevel.GetLevel().Dock();
				}
			};
		}
		else if (undockState || launchStrikesState)
		{
			// Undock and launch strikes share the button; a restricted Undock capability turns it
			// into a countdown using that capability's timeout.
			flag = Game.Me.Caps.IsRestricted(Capability.Undock);
			buttonLabel.text = Gui.BsgoLocalization.Get((!launchStrikesState) ? "%$bgo.RoomGUI.gui_undock_layout.label%" : "%$bgo.carrier.launch_all_strikes%").ToUpperInvariant();
			if (!flag)
			{
				button.Enabled = true;
				// An anchored player unanchors, a carrier launches strikes, and any other player
				// quits the room.
				button.ClickHandler = delegate
				{
					if (SpaceLevel.GetLevel() != null && Game.Me.Anchored)
					{
						GameProtocol.GetProtocol().RequestUnanchor();
					}
					else if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().GetActualPlayerShip() != null && SpaceLevel.GetLevel().GetActualPlayerShip().ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier)
					{
						GameProtocol.GetProtocol().RequestLaunchStrikes();
					}
					else
					{
						RoomProtocol.GetProtocol().Quit();
					}
				};
			}
			else
			{
				timeSpan = Game.Me.Caps.Timeout(Capability.Undock);
			}
		}
		if (flag)
		{
			// Negative remaining time is shown as zero.
			buttonLabel.text = Gui.Tools.FormatTime((timeSpan > System.TimeSpan.Zero) ? timeSpan : System.TimeSpan.Zero);
			button.Enabled = false;
		}
		icon.color = ((!button.Enabled) ? Color.grey : Color.white);
	}

	/// <summary>
	/// Returns true only when a docking was in progress and was cancelled, which lets OnKeyDown
	/// consume the key.
	/// </summary>
	private bool CancelDocking()
	{
		if (SpaceLevel.GetLevel() == null)
		{
			return false;
		}
		if (SpaceLevel.GetLevel().Docking)
		{
			GameProtocol.GetProtocol().CancelDocking();
			SpaceLevel.GetLevel().Docking = false;
			dockDelay = 0f;
			UpdateState();
			return true;
		}
		return false;
	}

	public override bool OnKeyDown(KeyCode keyboardKey, Action action)
	{
		if (action == Action.CancelJump && CancelDocking())
		{
			return true;
		}
		return false;
	}
}
