using Bigpoint.Core.Mvc.Messaging;

/// <summary>
/// The special offer and the happy hour the server announces. Taking an offer goes through the
/// payment interface, which answers unpaid.
/// </summary>
public class SpecialOfferManager
{
    private bool specialOffer;
    private bool happyHour;
    private bool shown;

    public event System.Action<bool> OnSpecialOfferChanged;
    public event System.Action<bool> OnHappyHourChanged;

    public RewardCard SpecialOfferCard { get; set; }

    // Milliseconds, in server time.
    public long SpecialOfferBonusEndTime { get; set; }

    public bool IsSpecialOffer()
    {
        return specialOffer && SpecialOfferCard != null;
    }

    public bool IsHappyHourActive()
    {
        return happyHour;
    }

    public void UpdateSpecialOffer(bool active)
    {
        specialOffer = active;
        shown = false;
        if (OnSpecialOfferChanged != null)
        {
            OnSpecialOfferChanged(IsSpecialOffer());
        }
    }

    public void UpdateHappyHour(bool active)
    {
        happyHour = active;
        shown = false;
        if (OnHappyHourChanged != null)
        {
            OnHappyHourChanged(active);
        }
    }

    /// <summary>
    /// Shows a running offer once after it changed; as a delayed action it is done at once.
    /// </summary>
    public bool Check()
    {
        if (!shown && (IsSpecialOffer() || IsHappyHourActive()))
        {
            shown = true;
            FacadeFactory.GetInstance().SendMessage(Message.ShowSpecialOffer);
        }
        return true;
    }

    public void ProceedSpecialOffer()
    {
        if (SpecialOfferCard != null)
        {
            Game.Payment.OpenPaymentWindow(SpecialOfferCard.Package);
        }
    }
}
