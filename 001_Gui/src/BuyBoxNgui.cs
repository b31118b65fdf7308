/*
 * Fills a purchase dialog built with NGUI, writing title, message, cost and button texts into
 * serialized labels and setting whether the OK button is enabled. Resource prices appear as a row
 * of price tags. ClearPrices destroys the current tags and each AddResourcePrice call appends one
 * more. HideCancelButton has no effect in this view.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyBoxNgui : BuyBoxUi
{
    [SerializeField]
    private UILabel headerLabel;

    [SerializeField]
    private UIButton okButton;

    [SerializeField]
    private UILabel okButtonLabel;

    [SerializeField]
    private UILabel cancelButtonLabel;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UILabel costLabel;

    /// <summary>
    /// Template for every price tag; it stays inactive, and its clones are placed under the same
    /// parent.
    /// </summary>
    [SerializeField]
    private PriceTagNgui priceTagPrototype;

    /// <summary>
    /// Holds only clones made by AddResourcePrice and never the prototype, so ClearPrices leaves
    /// the template intact.
    /// </summary>
    private List<PriceTagNgui> priceList;

    protected override void Awake()
    {
        // Hides the template so that only the cloned tags are visible.
        priceTagPrototype.gameObject.SetActive(false);
        priceList = new List<PriceTagNgui>();
    }

    protected override void SetTitleText(string text)
    {
        headerLabel.text = text;
    }

    protected override void SetOkButtonText(string text)
    {
        okButtonLabel.text = text;
    }

    protected override void EnableOkButton(bool enableOkButton)
    {
        okButton.isEnabled = enableOkButton;
    }

    protected override void SetCancelButtonText(string text)
    {
        cancelButtonLabel.text = text;
    }

    protected override void SetMainText(string mainText)
    {
        messageLabel.text = mainText;
    }

    protected override void SetCostLabel(string costText)
    {
        costLabel.text = costText;
    }

    public override void HideCancelButton()
    {
    }

    protected override void ClearPrices()
    {
        foreach (var priceTag in priceList)
        {
            // Unity destroys these objects at the end of the frame, but the list is emptied at
            // once so the next AddResourcePrice starts a fresh row.
            Destroy(priceTag.gameObject);
        }
        priceList.Clear();
    }

    protected override void AddResourcePrice(string iconPath, float cost)
    {
        // The clone copies the prototype's inactive state, so it must be activated before it is
        // configured and shown.
        var instance = NGUITools.AddChild(priceTagPrototype.transform.parent.gameObject, priceTagPrototype.gameObject);
        instance.SetActive(true);
        var priceTagInstance = instance.GetComponent<PriceTagNgui>();
        priceTagInstance.SetCost(cost);
        priceTagInstance.SetResourceIcon(iconPath);
        priceList.Add(priceTagInstance);
    }
}
