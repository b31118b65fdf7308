/*
 * uGUI/TextMeshPro version of the FTL recall box. Each hook from CicRecallBoxUi writes to one
 * serialized widget. The two serialized sprites let the price icon switch between the cubit and
 * FTL override currencies. The base class decides every call, and this class keeps no state of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CicRecallBoxUgui : CicRecallBoxUi {

    [SerializeField]
    TextMeshProUGUI headerText;
    [SerializeField]
    TextMeshProUGUI requirementsText;
    [SerializeField]
    TextMeshProUGUI wannaGoText;
    [SerializeField]
    TextMeshProUGUI ftlOverrideText;
    [SerializeField]
    TextMeshProUGUI priceText;
    [SerializeField]
    Image priceCurrencyImage;
    [SerializeField]
    GameObject wannaBuyCubitsGroup;
    [SerializeField]
    Button ftlOverrideButton;
    [SerializeField]
    TextMeshProUGUI currentCurrencyAmountText;
    [SerializeField]
    TextMeshProUGUI wannaBuyText;

    [SerializeField]
    Sprite cubitSprite;
    [SerializeField]
    Sprite ftlOverrideSprite;

    protected override void SetHeaderText(string headerString) {
        // Upper-cases the header after localization, whatever case the localized string has.
        headerText.text = headerString.ToUpper();
    }

    protected override void SetWannaGoText(string wannaGoString) {
        wannaGoText.text = wannaGoString;
    }

    protected override void SetFtlOverrideText(string ftlOverrideString) {
        ftlOverrideText.text = ftlOverrideString;
    }

    protected override void SetRequirementsText(string requirementsString) {
        requirementsText.text = requirementsString;
    }

    protected override void ShowCubitBuySection(bool show) {
        wannaBuyCubitsGroup.SetActive(false);
    }

    protected override void EnableFtlOverrideButton(bool interactable) {
        ftlOverrideButton.interactable = interactable;
    }

    protected override void SetupBuyButton(FtlCurrency ftlCurrency, int amount) {

        priceText.text = amount.ToString();

        // Any other currency value leaves the icon as it was, and only the price text changes.
        switch (ftlCurrency) {
            case FtlCurrency.Cubits:
                priceCurrencyImage.sprite = cubitSprite;
                break;
            case FtlCurrency.FtlOverrides:
                priceCurrencyImage.sprite = ftlOverrideSprite;
                break;
            default:
                break;
        }
    }

    protected override void SetCurrentCurrencyAmountText(string basetext, int amount, bool amountTooLow) {

        // Replaces each "<amount>" in the localized template with the amount inside a color tag:
        // red when amountTooLow is set, the scheme's special text color otherwise. For example, a
        // template "You own <amount>" with 3 and false gives the 3 in the special color.
        currentCurrencyAmountText.text = basetext.Replace("<amount>", amountTooLow ? TintTextRed(amount.ToString()) : TintTextSpecial(amount.ToString()));

    }   
} 
