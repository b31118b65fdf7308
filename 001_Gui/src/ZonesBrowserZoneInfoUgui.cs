/*
 * Fills one zone card from calls made by its base class: texts, icons, the zone picture, the play
 * button with its admission fee, the info button and a reward tooltip. The tooltip is created on
 * first use under the Windows canvas, shown and hidden by pointer enter and exit on the reward
 * icon, and destroyed together with the card.
 */
using System;

using UnityEngine.Events;
using UnityEngine.UI;

using Text = UnityEngine.UI.Text; // Necessary to prevent conflicts with fTextManager

using UnityEngine;
using UnityEngine.EventSystems;

using TMPro;

using Random = UnityEngine.Random;
using Color = UnityEngine.Color; // Necessary to prevent conflicts with System.Drawing.Color



public class ZonesBrowserZoneInfoUgui : ZonesBrowserZoneInfoUi
{
    [SerializeField] private TextMeshProUGUI eventNameTop, eventNameBottom;
    [SerializeField] private Image infinityIconImage;
    [SerializeField] private Image hourglassIconImage;
    [SerializeField] private TextMeshProUGUI startOrEndText;
    [SerializeField] private TextMeshProUGUI timeText;
    [SerializeField] private TextMeshProUGUI descriptionText;
    [SerializeField] private Image zonePictureImage;
    [SerializeField] private TextMeshProUGUI conditionsText;
    [SerializeField] private Image zoneIconImage;
    [SerializeField] private Image zoneRewardImage;
    [SerializeField] private Button playButton;
    [SerializeField] private TextMeshProUGUI playButtonLabel;
    [SerializeField] private Image playButtonCurrencyIcon;
    [SerializeField] private Button infoButton;
    
    [SerializeField] private Material grayscaleMaterial;

    [SerializeField] private Sprite hourglassFullSrc;
    [SerializeField] private Sprite hourglassHalfSrc;

    /// <summary>
    /// Created once per card, on the first SetZoneReward call for a zone with rewards, and null
    /// until then.
    /// </summary>
    ZonesRewardTooltip rewardTooltip;

    void Awake()
    {
        // Default state with no fee; ShowAdmissionFee restores the same label and hidden icon for
        // an empty price.
        playButtonLabel.text = Gui.BsgoLocalization.Get("bgo.zone_browser.play").ToUpper();
        playButtonCurrencyIcon.gameObject.SetActive(false);
    }

    protected override void EnablePlayButton(bool enable)
    {
        playButton.interactable = enable;
    }

    protected override void SetEventNameTop(string text)
    {
        eventNameTop.textWithoutRelayouting = text;
    }

    protected override void SetEventNameBottom(string text)
    {
        eventNameBottom.textWithoutRelayouting = text;
    }
    
    protected override void SetZoneReward(ZoneCard zoneCard)
    {
        var hasRewards = zoneCard.HasRewards;
        zoneRewardImage.gameObject.SetActive(hasRewards);

        if (!hasRewards)
        {
            return;
        }

        // remove old trigger
        Destroy(zoneRewardImage.GetComponent<EventTrigger>());

        var trigger = zoneRewardImage.gameObject.AddComponent<EventTrigger>();

        UguiTools.AddEventTrigger(trigger, OnPointerEnterRewardIcon, EventTriggerType.PointerEnter);
        UguiTools.AddEventTrigger(trigger, OnPointerExitRewardIcon, EventTriggerType.PointerExit);

        if (rewardTooltip == null)
        {
            // Created under the Windows canvas rather than as a child of this card, so its
            // position is set in world space on hover.
            var go = UguiTools.CreateChild("ZonesBrowser/ZonesRewardTooltip", UguiTools.GetCanvas(BsgoCanvas.Windows).transform);
            rewardTooltip = go.GetComponent<ZonesRewardTooltip>();
            // Stays hidden until the pointer enters the reward icon.
            go.SetActive(false);
        }

        rewardTooltip.Display(zoneCard);
    }

    void OnPointerEnterRewardIcon(BaseEventData data)
    {
        // Guards against hovers on a card whose tooltip was never created.
        if (rewardTooltip == null)
        {
            return;
        }

        // Places the tooltip 60 units above and 30 to the right of the reward icon.
        rewardTooltip.transform.position = zoneRewardImage.transform.position + Vector3.up * 60 + Vector3.right * 30;
        rewardTooltip.gameObject.SetActive(true);
    }

    void OnPointerExitRewardIcon(BaseEventData data)
    {
        if (rewardTooltip == null)
        {
            return;
        }

        rewardTooltip.gameObject.SetActive(false);
    }

    protected override void SetZoneIcon(Sprite zoneIconSprite)
    {
        zoneIconImage.sprite = zoneIconSprite;
        // A null sprite hides the image instead of drawing it empty.
        if (zoneIconSprite == null)
        {
            zoneIconImage.enabled = false;
        }
        
    }

    protected override void SetZonePicture(Sprite zonePicture)
    {
        zonePictureImage.sprite = zonePicture;
    }

    protected override void SetConditionsText(string conditionsText)
    {
        this.conditionsText.textWithoutRelayouting = conditionsText;
    }

    protected override void ShowInfoButton(Message mvcMessage)
    {
        // Message.None hides the button; any other value makes a click send that message through
        // the facade.
        infoButton.gameObject.SetActive(mvcMessage != Message.None);
        if (mvcMessage != Message.None)
        {
            infoButton.onClick.AddListener(() =>
            {
                FacadeFactory.GetInstance().SendMessage(mvcMessage);
            });
        }
        
    }

    protected override void ShowAdmissionFee(ShipItem[] price)
    {
        if (price == null || price.Length == 0)
        {
            playButtonCurrencyIcon.gameObject.SetActive(false);
            playButtonLabel.text = Gui.BsgoLocalization.Get("bgo.zone_browser.play").ToUpper();
        }
        else
        {
            // Only the first item is shown, and an item that is not ItemCountable counts as one.
            // For example a single ItemCountable with Count 250 shows its icon and the label 250
            // in place of the play text.
            var shipItem = price[0];
            var itemCountable = shipItem as ItemCountable;
            var amount = itemCountable != null ? itemCountable.Count : 1;

            playButtonCurrencyIcon.sprite = UguiTools.GetSpriteForSingleTextzre(shipItem.ItemGUICard.GUIIconTexture);
            playButtonCurrencyIcon.gameObject.SetActive(true);

            playButtonLabel.text = amount.ToString();
        }
    }

    protected override void SetEventNameColor(Color color)
    {
        // Both halves of the event name share one color.
        eventNameBottom.color = eventNameTop.color = color;
    }

    protected override void EnableInfinityIcon(bool enable)
    {
        infinityIconImage.enabled = enable;
    }

    protected override void SetHourGlassStateToFull(bool isFull)
    {
        // True picks the full hourglass sprite, false the half one.
        hourglassIconImage.sprite = isFull ? hourglassFullSrc : hourglassHalfSrc;
    }

    protected override void SetStartOrEndText(string startOrEndText)
    {
        this.startOrEndText.textWithoutRelayouting = startOrEndText;
    }

    protected override void SetRemainingTime(string remainingTime)
    {
        timeText.textWithoutRelayouting = remainingTime;
    }

    protected override void SetDescriptionText(string description)
    {
        descriptionText.textWithoutRelayouting = description;
    }

    protected override void MakeZoneImageGreyscale()
    {
        // Nothing in this class sets the picture's material back.
        zonePictureImage.material = grayscaleMaterial;
    }

    void OnDestroy()
    {
        // The tooltip sits under the canvas, not this card, so it would outlive the card unless
        // destroyed here.
        if (rewardTooltip != null)
        {
            Destroy(rewardTooltip.gameObject);
        }
    }
}
