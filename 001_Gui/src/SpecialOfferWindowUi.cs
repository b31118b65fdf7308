/*
 * Runs a full-screen special-offer box. Awake hides both this window and the other game UI layers.
 * SetDataAndShow fetches the offer card, and once it loads, fills in icon, header, description,
 * faction image and buy text before activating the window. While enabled, a coroutine refreshes
 * the remaining time every second from server time. Destroying the window shows the other UI
 * again, and the buy button opens the payment window for the card.
 */
using System.Collections;
using UnityEngine;

public abstract class SpecialOfferWindowUi : MessageBoxBase
{
    protected abstract void SetOfferIcon(Sprite iconSprite);
    protected abstract void SetHeaderText(string text);
    protected abstract void SetTimerText(string text);
    protected abstract void SetOfferImage(Sprite offerSprite);

    private SpecialOfferCard specialOfferCard;

    private System.DateTime endTime;

    private Coroutine timerUpdater;

    protected override void Awake()
    {
        base.Awake();

        // The window starts inactive so it appears only after ItsShowTime has filled it from the
        // loaded card.
        gameObject.SetActive(false);

        // Other UI layers are hidden when the window is created, not when it appears, and
        // OnDestroy shows them again.
        ShowBackgroundUi(false);
    }

    public void SetDataAndShow(uint campaignGuid, System.DateTime endTime)
    {
        this.endTime = endTime;

        specialOfferCard = Game.Catalogue.FetchCard(campaignGuid, CardView.ConversionCampaign) as SpecialOfferCard;
        // ItsShowTime runs through the card's IsLoaded handler once the catalogue has loaded the
        // card.
        specialOfferCard.IsLoaded.AddHandler(ItsShowTime);
    }

    private void ShowBackgroundUi(bool show)
    {
        FacadeFactory.GetInstance().SendMessage(Message.ToggleOldUi, show);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleNgui, show);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleUGuiHubCanvas, show);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleUGuiHudCanvas, show);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleUGuiWindowsCanvas, show);
        FacadeFactory.GetInstance().SendMessage(Message.ToggleUGuiHudIndicatorsCanvas, show);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        ShowBackgroundUi(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // OnEnable runs again each time the window is re-activated, so the old coroutine is
        // stopped first to keep a single timer running.
        if (timerUpdater != null)
        {
            StopCoroutine(timerUpdater);
        }

        timerUpdater = StartCoroutine(UpdateTimer());
    }

    public void OnBuyButtonClick()
    {
        Game.Payment.OpenPaymentCampaignWindow(specialOfferCard.CardGUID);
    }

    private void ItsShowTime()
    {
        if (specialOfferCard == null)
        {
            Debug.LogError("SpecialOfferWindowUi: GUICard not loaded yet! Aborting display...");
            return;
        }

        var offerIconTexture = (Texture2D)Resources.Load(specialOfferCard.OfferIconPath);
        var offerIconSprite = Gui.Tools.TexToSprite(offerIconTexture);
        SetOfferIcon(offerIconSprite);

        SetHeaderText(Gui.Tools.ParseMessage(specialOfferCard.Name.ToUpper()));

        // Each "%br%" marker in the description becomes a line break.
        SetMainText(specialOfferCard.Description.Replace("%br%", "\n"));

        // Colonial players get the colonial image, and players of any other faction get the Cylon
        // image.
        var pathToImage = Game.Me.Faction == Faction.Colonial ? specialOfferCard.OfferImagePathColonial : specialOfferCard.OfferImagePathCylon;
        var offerTexture = (Texture2D)Resources.Load(pathToImage);
        var offerSprite = Gui.Tools.TexToSprite(offerTexture);
        SetOfferImage(offerSprite);

        SetOkButtonText(Gui.Tools.ParseMessage("%$bgo.deathpopup.buy_now%"));

        gameObject.SetActive(true);
    }

    private IEnumerator UpdateTimer()
    {
        while (true)
        {
            // The remaining time is recomputed on each tick from server time, so the countdown
            // follows the server clock rather than the local one.
            var delta = endTime - Game.TimeSync.ServerDateTime;
            SetTimerText(Gui.Tools.ParseMessage("%$bgo.special_offer_window.remaining_time%") + " " + Gui.Tools.FormatTime(delta));

            // The loop refreshes once per second and ends only when the coroutine is stopped or
            // the object is disabled or destroyed.
            yield return new WaitForSeconds(1);
        }
    }

    protected override void DestroyWindow()
    {
        // The timer coroutine is stopped before the base class tears the window down.
        if (timerUpdater != null)
        {
            StopCoroutine(timerUpdater);
        }

        base.DestroyWindow();
    }
}
