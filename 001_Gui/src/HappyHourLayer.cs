/*
 * Special-offer popup. Show fills the header and description from a reward card, or from localized
 * default keys when the card is null. While a happy hour is running, the remaining time refreshes
 * once a second.
 */
using Gui;
using UnityEngine;
using UnityEngine.UI;

public class HappyHourLayer : MonoBehaviour
{
    public Text headerLabel;
    public Text timeRemainingLabel;
    public Text descriptionLabel;
    public Button closeButton;
    public Button buyButton;

    private void Start()
    {
        closeButton.onClick.AddListener(OnClose);
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void Show(RewardCard card)
    {
        gameObject.SetActive(true);

        // With no card, localization key strings are used as the text.
        headerLabel.text = card == null ? "%$bgo.etc.special_offer_button%" : card.GUICard.Name;
        descriptionLabel.text = card == null ? "%$bgo.etc.special_offer_text%" : card.GUICard.Description;
        buyButton.GetComponentInChildren<Text>().text = BsgoLocalization.Get("bgo.etc.special_offer_get_button");

        // Stops any countdown left from an earlier Show, so repeated calls don't stack timers.
        CancelInvoke();
        if (Game.SpecialOfferManager.IsHappyHourActive())
        {
            timeRemainingLabel.enabled = true;
            // Starts at once, then repeats every second until CancelInvoke or the next Show.
            InvokeRepeating("UpdateTime", 0f, 1f);
        }
        else
        {
            timeRemainingLabel.enabled = false;
        }

        // Listeners are replaced so the buy button calls ProceedSpecialOffer only once per click.
        buyButton.onClick.RemoveAllListeners();
        buyButton.onClick.AddListener(Game.SpecialOfferManager.ProceedSpecialOffer); 
    }

    private void UpdateTime()
    {
        // Remaining time is the bonus end time minus the synced server time.
        timeRemainingLabel.text = BsgoLocalization.Get("bgo.etc.special_offer_remaining_time", Tools.FormatTime((float)(Game.SpecialOfferManager.SpecialOfferBonusEndTime - Game.TimeSync.ServerTime)));
    }
}
