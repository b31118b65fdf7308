/*
 * Base logic of the dialog shown when a jump requirement fails, which lets the player pay with an
 * FTL override item or with cubits. Awake fills the static localized texts. InjectData then stores
 * the cubit price, shows the failed requirement and picks one of two layouts, each recording the
 * currency and installing the action that FtlOverrideButtonClicked runs. Update re-checks every
 * frame whether the chosen currency is affordable and enables the button to match, so the button
 * follows changes in the hold without further calls.
 */
using UnityEngine;

public abstract class CicRecallBoxUi : MonoBehaviour {
    /// <summary>
    /// Defaults to cubits, so until InjectData runs, Update compares the hold's cubits with a price
    /// of 0.
    /// </summary>
    private FtlCurrency currency = FtlCurrency.Cubits;
    private int cubitFtlPrice;
    
    private System.Action onBuyButtonClick;

    protected enum FtlCurrency {
        Cubits,
        FtlOverrides
    }

    protected CicRecallBoxUi() {
    }

    protected abstract void SetHeaderText(string headerText);

    protected abstract void SetRequirementsText(string requirementsText);

    protected abstract void SetWannaGoText(string wannaGo);

    protected abstract void SetFtlOverrideText(string ftlOverride);

    protected abstract void ShowCubitBuySection(bool show);

    protected abstract void EnableFtlOverrideButton(bool interactable);

    protected abstract void SetupBuyButton(FtlCurrency ftlCurrency, int amount);

    protected abstract void SetCurrentCurrencyAmountText(string basetext, int amount, bool amountTooLow);

    protected virtual void Awake() {
        SetHeaderText(Gui.BsgoLocalization.Get("bgo.ftl_override_dialog.title"));
        SetRequirementsText(string.Empty);
        SetWannaGoText(Gui.BsgoLocalization.Get("bgo.ftl_override_dialog.wanna_ftl"));
        SetFtlOverrideText(Gui.BsgoLocalization.Get("bgo.ftl_override_dialog.ftl_override"));
    }

    void Update() {

        switch (currency) {
            case FtlCurrency.Cubits:
                EnableFtlOverrideButton(Game.Me.Hold.Cubits >= cubitFtlPrice);
                break;
            case FtlCurrency.FtlOverrides:
                // Enabled only while the hold contains an item with the fixed card GUID that
                // GetFtlOverrideItem looks for.
                EnableFtlOverrideButton(GetFtlOverrideItem() != null ? true : false);
                break;
        }
    }

    public void InjectData(string solutionText, int cubitsOwned, int cubitsPrice, int ftlOverridesOwned) {

        cubitFtlPrice = cubitsPrice;

        Debug.Log("Failed Requirement: " + solutionText);
        if (!string.IsNullOrEmpty(solutionText))
        {
            var header = Gui.BsgoLocalization.Get("bgo.ftl_override_dialog.header");
            var text = header + "\n" + TintTextRed(solutionText);
            SetRequirementsText(text);
        }

        // Owning any override, or a cubit price of 0 or below, selects the override layout. For
        // example, 0 overrides at price 50 gives the cubits layout, and 2 overrides at price 50
        // gives the override layout.
        if (ftlOverridesOwned > 0 || cubitsPrice <= 0) {
            UseFtlOverrideLayout(ftlOverridesOwned);
        } else {
            UseCubitsLayout(cubitsOwned, cubitsPrice);
        }
    }

    private void SetCurrency(FtlCurrency ftlCurrency, int amount) {

        currency = ftlCurrency;
        SetupBuyButton(ftlCurrency, amount);
    }

    private void UseFtlOverrideLayout(int ftlOverridesOwned) {
        ShowCubitBuySection(false);
        // One override item pays for the jump, so the buy button shows 1 with the override icon.
        SetCurrency(FtlCurrency.FtlOverrides, 1);
        SetCurrentCurrencyAmountText(Gui.BsgoLocalization.Get("bgo.ftl_override_dialog.ftl_override_amount"), ftlOverridesOwned, ftlOverridesOwned < 1);

        onBuyButtonClick = delegate {
            var ftl = GetFtlOverrideItem();
            // Looks the item up again at click time. Nothing happens while a galaxy map jump is
            // active or when no item is found.
            if (ftl != null && !GalaxyMapMain.JumpActive) {
                ftl.Use();
                CloseWindow();
            }
        };
    }

    private void UseCubitsLayout(int cubitsOwned, int cubitsPrice) {

        SetCurrency(FtlCurrency.Cubits, cubitsPrice);

        SetCurrentCurrencyAmountText(Gui.BsgoLocalization.Get("bgo.ftl_override_dialog.cubit_amount"), cubitsOwned, cubitsOwned < cubitsPrice);

        onBuyButtonClick = delegate {
            // Payment is left to the zone protocol call. Update keeps the button disabled while
            // the hold has fewer cubits than the price.
            ZoneProtocol.GetProtocol().UseFtlOverride();
            CloseWindow();
        };
    }

    protected string TintTextRed(string text) {
        return "<color=#d63636>" + text + "</color>";
    }

    protected string TintTextSpecial(string text) {
        var hexCode = ColorManager.currentColorScheme.GetHex(WidgetColorType.TEXT_SPECIAL);
        return "<color=#" + hexCode + ">" + text + "</color>";
    }

    void CloseWindow() {
        // DestroyImmediate removes the window in the same frame, so Update runs no more after a
        // close.
        DestroyImmediate(gameObject);
    }

    public void CloseButtonClicked() {
        CloseWindow();
    }

    public void FtlOverrideButtonClicked() {
        if (onBuyButtonClick != null) {
            onBuyButtonClick();
        }
    }

    public void PaymentButtonClicked() {
        ExternalApi.EvalJs("window.createPaymentSession();");
    }

    public ItemCountable GetFtlOverrideItem() {
        var holdItems = Game.Me.Hold;
        foreach (var item in holdItems) {
            // Returns the first hold item with this card GUID as ItemCountable, which is null if
            // that item is not countable.
            if (item.CardGUID == 166681557u) {
                return item as ItemCountable;
            }
        }
        return null;
    }
}
