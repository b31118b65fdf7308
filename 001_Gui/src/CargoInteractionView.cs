/*
 * Shows a single action button that lets the player pick up, loot or turn in the currently
 * selected cargo object, and then shows the progress and result of that action. TargetSelected
 * chooses a ViewState from the target's Action, and SetState sets the matching icon and caption.
 * Each frame, Update shows or hides the panel from the target's range and from the full or empty
 * flags that CargoChanged keeps. A click plays a sound and sends the request to the server. The
 * response arrives through ShowWait, ShowPickup or ShowDropOff, which play LeanTween progress and
 * fade-out animations and finally hide the panel.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CargoInteractionView : MonoBehaviour, IGUIRenderable
{
	/// <summary>
	/// None means there is no actionable target: Update skips it, and a click logs an error. The
	/// other three values map one-to-one to CargoObject.Interaction values.
	/// </summary>
	private enum ViewState
	{
		None = 0,
		PickUp = 1,
		DropOff = 2,
		Loot = 3,
	}

	public Sprite pickUpSprite;

	public Sprite handInSprite;

	public Sprite lootPickUpSprite;

	public Image icon;

	public Image checkmark;

	public GameObject progressObject;

	public Image fillImage;

	public TextMeshProUGUI progressLabel;

	public TextMeshProUGUI captionLabel;

	public CustomUguiButton actionButton;

	public GameObject viewObject;

	private ViewState state = ViewState.PickUp;

	private LayoutElement layoutElement;

	private Image buttonImage;

	/// <summary>
	/// -1 marks that no tween is tracked, and Hide cancels only when the id is not -1.
	/// </summary>
	private int tweenId = -1;

	/// <summary>
	/// The last visibility asked for through Show. The IsRendered setter combines it with AND, so
	/// setting IsRendered = true from outside cannot reveal the panel unless Show(true) came first.
	/// </summary>
	private bool showView;

	private CargoObject target;

	private int previousCargo;

	/// <summary>
	/// Both flags are set only by CargoChanged and read by Update.
	/// </summary>
	private bool cargoFull;

	private bool cargoEmpty;

	public bool IsRendered
	{
		get
		{
			return viewObject.activeSelf;
		}
		// For example, value true with showView false gives active false and a preferred size of 0
		// by 0, so the layout gives the hidden panel no space.
		set
		{
			bool active = value && showView;
			LayoutElement.preferredWidth = (float)(active ? 120 : 0);
			LayoutElement.preferredHeight = (float)(active ? 64 : 0);
			viewObject.SetActive(active);
		}
	}

	public LayoutElement LayoutElement => layoutElement ?? (layoutElement = GetComponent<LayoutElement>());

	public bool IsBigWindow => false;

	/// <summary>
	/// The view does not change itself here; it waits for the wait, pickup or drop-off feedback
	/// that the mediator forwards.
	/// </summary>
	private void OnActionButtonClick()
	{
		if (state == ViewState.None)
		{
			Debug.LogError("[CargoInteractionView] Trying to perform cargo interaction with state None");
			return;
		}
		if (target == null)
		{
			return;
		}
		CargoObject.Interaction interaction = CargoObject.Interaction.None;
		switch (state)
		{
		case ViewState.PickUp:
			FacadeFactory.GetInstance().SendMessage(Message.PlayAssetBundleSound, Tuple.New("cargo_collect_loading.wav", 1f));
			interaction = CargoObject.Interaction.Pickup;
			break;
		case ViewState.DropOff:
			FacadeFactory.GetInstance().SendMessage(Message.PlayAssetBundleSound, Tuple.New("cargo_unload.wav", 1f));
			interaction = CargoObject.Interaction.Dropoff;
			break;
		case ViewState.Loot:
			FacadeFactory.GetInstance().SendMessage(Message.PlayAssetBundleSound, Tuple.New("cargo_collect_finish.wav", 1f));
			interaction = CargoObject.Interaction.Loot;
			break;
		}
		GameProtocol.GetProtocol().RequestCargoInteraction(target.ObjectID, interaction);
	}

	public void OnCargoCollected(uint cargoObjectId, uint collectorId)
	{
		// The panel hides only when a different ship took the cargo; the player's own collection
		// is shown through ShowPickup instead.
		if (target != null && cargoObjectId == target.ObjectID && collectorId != Game.Me.ActualShip.ObjectID)
		{
			Hide();
		}
	}

	public void TargetSelected(ISpaceEntity target)
	{
		// A cleared selection, or a selection that is not cargo, drops the target.
		if (target == null || target.SpaceEntityType != SpaceEntityType.CargoObject)
		{
			if (state != ViewState.None)
			{
				SetState(ViewState.None);
			}
			this.target = null;
			return;
		}
		CargoObject cargoObject = target as CargoObject;
		if (cargoObject == null)
		{
			Debug.LogError("[CargoInteractionView] expected SpaceObject of type CargoObject");
		}
		else
		{
			// A drop-off point of another faction is not offered. State goes to None, so Update
			// ignores whatever target is still stored.
			if (cargoObject.Action == CargoObject.Interaction.Dropoff && cargoObject.Faction != Game.Me.Faction)
			{
				if (state != ViewState.None)
				{
					SetState(ViewState.None);
				}
				return;
			}
			this.target = cargoObject;
			switch (cargoObject.Action)
			{
			case CargoObject.Interaction.Dropoff:
				SetState(ViewState.DropOff);
				break;
			case CargoObject.Interaction.Loot:
				SetState(ViewState.Loot);
				break;
			case CargoObject.Interaction.Pickup:
				SetState(ViewState.PickUp);
				break;
			}
		}
	}

	public void SetFaction(Faction faction)
	{
		actionButton.normalColor = (actionButton.hoverColor = ColorManager.currentColorScheme.Get(WidgetColorType.UGUI_FACTION_COLOR_NORMAL));
		actionButton.ClickHandler = OnActionButtonClick;
		actionButton.Enabled = true;
	}

	public void ShowWait(float seconds)
	{
		// While a positive tween id is stored, a further wait request is ignored.
		if (tweenId <= 0)
		{
			actionButton.gameObject.SetActive(value: false);
			progressObject.SetActive(value: true);
			showView = (IsRendered = true);
			fillImage.color = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
			// Drives progress from 0 to 1 over the given seconds, and OnProgressUpdate draws each
			// step.
			tweenId = LeanTween.value(base.gameObject, OnProgressUpdate, 0f, 1f, seconds).id;
		}
	}

	public void ShowPickup(uint amount)
	{
		Show(show: true);
		// Setting None after Show stops Update from hiding the feedback on range or cargo checks
		// while it fades.
		state = ViewState.None;
		progressLabel.text = $"+{amount}";
		fillImage.color = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);
		// Fades the fill alpha from 1 to 0 over one second, then OnTweenFinished hides the panel.
		LeanTween.value(base.gameObject, FadeOutProgress, 1f, 0f, 1f).setOnComplete(new System.Action(OnTweenFinished));
	}

	public void ShowDropOff()
	{
		Show(show: true);
		state = ViewState.None;
		progressLabel.text = Gui.BsgoLocalization.Get("bgo.missions.completed");
		fillImage.color = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);
		LeanTween.value(base.gameObject, FadeOutProgress, 1f, 0f, 1f).setOnComplete(new System.Action(OnTweenDropoffFinished));
	}

	public void CargoChanged(int cargo, int maxCargo)
	{
		// Only exact equality counts: 10 of 10 is full, 0 of 10 is empty, and 9 of 10 is neither.
		cargoFull = (cargo == maxCargo);
		cargoEmpty = (cargo == 0);
	}

	private void Update()
	{
		if (target == null || state == ViewState.None)
		{
			return;
		}
		// A drop-off target hides when the hold is empty and a pickup hides when it is full.
		// Otherwise, including loot, the panel shows only within target.Range.
		if (target.Action == CargoObject.Interaction.Dropoff && cargoEmpty)
		{
			Show(show: false);
		}
		else if (target.Action == CargoObject.Interaction.Pickup && cargoFull)
		{
			Show(show: false);
		}
		else
		{
			float distance = target.GetDistance();
			Show(distance <= target.Range);
		}
	}

	public void Hide()
	{
		actionButton.gameObject.SetActive(value: true);
		progressObject.SetActive(value: false);
		Show(show: false);
		if (tweenId != -1)
		{
			LeanTween.cancel(tweenId);
			tweenId = -1;
		}
	}

	private void SetState(ViewState state)
	{
		this.state = state;
		icon.gameObject.SetActive(value: true);
		switch (state)
		{
		case ViewState.None:
			Hide();
			break;
		case ViewState.Loot:
			icon.sprite = lootPickUpSprite;
			captionLabel.text = Gui.BsgoLocalization.Get("bgo.etc.loot").ToUpperInvariant();
			ShowWithButton();
			break;
		case ViewState.PickUp:
			icon.sprite = pickUpSprite;
			captionLabel.text = Gui.BsgoLocalization.Get("bgo.etc.pick_up").ToUpperInvariant();
			ShowWithButton();
			break;
		case ViewState.DropOff:
			icon.sprite = handInSprite;
			captionLabel.text = Gui.BsgoLocalization.Get("bgo.etc.turn_in").ToUpperInvariant();
			ShowWithButton();
			break;
		}
	}

	private void ShowWithButton()
	{
		actionButton.gameObject.SetActive(value: true);
		progressObject.SetActive(value: false);
		Show(show: true);
	}

	private void OnProgressUpdate(float progress)
	{
		fillImage.fillAmount = progress;
		// The value is truncated, so 0.456 shows as 45%.
		int num = (int)(progress * 100f);
		progressLabel.textWithoutRelayouting = $"{num}%";
	}

	private void FadeOutProgress(float alpha)
	{
		Color color = fillImage.color;
		color.a = alpha;
		fillImage.color = color;
	}

	private void OnTweenFinished()
	{
		Show(show: false);
		progressObject.SetActive(value: false);
		tweenId = -1;
	}

	private void OnTweenDropoffFinished()
	{
		progressObject.SetActive(value: false);
		// Restores full alpha, because the previous alpha tween left the checkmark at 0.
		checkmark.color = new Color(checkmark.color.r, checkmark.color.g, checkmark.color.b, 1f);
		checkmark.gameObject.SetActive(value: true);
		icon.gameObject.SetActive(value: false);
		LTDescr lTDescr = LeanTween.alpha(checkmark.rectTransform, 0f, 1f);
		lTDescr.setOnComplete(new System.Action(delegate
		{
			checkmark.gameObject.SetActive(value: false);
			OnTweenFinished();
		}));
		// Keeping the id lets Hide cancel the checkmark fade partway through.
		tweenId = lTDescr.id;
	}

	private void Show(bool show)
	{
		showView = show;
		IsRendered = show;
	}
}
