/*
 * A uGUI button that opens the special offer, shown only when a level allows it. Pointer enter and
 * exit swap its sprite and colours and show or hide a tooltip. A click broadcasts ShowSpecialOffer
 * through the facade. Once RegisterCallbacks runs, special-offer changes drive visibility and
 * happy-hour changes drive a pulsing glow.
 */
using Gui.Tooltips;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Button that is available to open the special offer.
/// </summary>
public class SpecialOfferButton : MonoBehaviour, IGUIRenderable, ILocalizeable
{
    public bool IsRendered
    {
        get
        {
            return this.gameObject.activeSelf;
        }
        // Setting true has no effect unless IsEnabledInLevel is already true, so a level must
        // enable the button before it can appear.
        set
        {
            this.gameObject.SetActive(value && IsEnabledInLevel);
        }
    }

    public bool IsEnabledInLevel { get; set; }

    public bool IsBigWindow { get { return false; } }

    public Sprite normal;
    public Sprite mouseOver;
    public Sprite glowNormal;
    public Sprite glowAmplified;

    public Image buttonBackground;
    public Image icon;
    public Image glowSprite;

    private GuiAdvancedLabelTooltip tooltip;
    private LTDescr tween;

    private void Start()
    {
        // Applies the non-hover look before the event triggers are attached.
        OnHover(false);
        // Triggers are added at runtime, so no EventTrigger needs to be set up on the object
        // beforehand.
        var trigger = this.gameObject.AddComponent<EventTrigger>();
        UguiTools.AddEventTrigger(trigger, OnPointerEnter, EventTriggerType.PointerEnter);
        UguiTools.AddEventTrigger(trigger, OnPointerExit, EventTriggerType.PointerExit);
        UguiTools.AddEventTrigger(trigger, OnClick, EventTriggerType.PointerClick);
        ReloadLanguageData();
    }

    private void OnPointerEnter(BaseEventData eventData)
    {
        OnHover(true);
    }

    private void OnPointerExit(BaseEventData eventData)
    {
        OnHover(false);
    }

    private void OnHover(bool isOver)
    {
        // Both colours come from the current colour scheme, so the look follows scheme changes on
        // the next hover.
        this.buttonBackground.color = isOver ? ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_CLICK_COLOR) : ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);
        this.buttonBackground.sprite = isOver ? this.mouseOver : this.normal;
        this.icon.color = isOver ? Gui.Options.MouseOverInvertColor : Color.white;
        if (isOver)
        {
            Game.TooltipManager.ShowTooltip(this.tooltip);
        }
        else
        {
            Game.TooltipManager.HideTooltip(this.tooltip);
        }
    }

    private void OnClick(BaseEventData eventData)
    {
        FacadeFactory.GetInstance().SendMessage(Message.ShowSpecialOffer);
    }

    public void Glow(bool glow)
    {
        this.glowSprite.sprite = glow ? this.glowAmplified : this.glowNormal;
        // Stops any running pulse before changing state, so only one tween runs on the glow
        // sprite.
        if (this.tween != null) { LeanTween.cancel(this.glowSprite.gameObject); }
        if (glow)
        {
            // Pulses alpha from 0.5 to 1 over one second, back and forth, unaffected by time
            // scale.
            this.tween = LeanTween.alpha(this.glowSprite.rectTransform, 1.0f, 1.0f).setFrom(0.5f).setLoopPingPong().setIgnoreTimeScale(true);
        }
    }

    public void ReloadLanguageData()
    {
        // A new tooltip object is created on each language reload, replacing the previous one.
        tooltip = new GuiAdvancedLabelTooltip();
        tooltip.HideManually = true;
        tooltip.SetText("%$bgo.etc.special_offer_tooltip%");
    }

	public void RegisterCallbacks()
	{
		// Subscribes first, then syncs with the current state, so the button is correct even if
		// neither event fires later.
		Game.SpecialOfferManager.OnHappyHourChanged += OnHappyHourChanged;
		Game.SpecialOfferManager.OnSpecialOfferChanged += OnSpecialOfferChanged;
        UpdateSpecialOffers();
	}

    public void UpdateSpecialOffers()
    {
        // Visibility is applied before the glow state.
        OnSpecialOfferChanged(Game.SpecialOfferManager.IsSpecialOffer());
        OnHappyHourChanged(Game.SpecialOfferManager.IsHappyHourActive());
    }

    private void OnHappyHourChanged(bool activeFlag)
    {
        this.Glow(activeFlag);
    }

    private void OnSpecialOfferChanged(bool activeFlag)
    {
        this.IsRendered = activeFlag;
    }
}
