/*
 * Unity uGUI version of the buy box. Each abstract setter of the base class writes straight to a
 * serialized TextMeshPro label or button. Prices are shown by cloning a price-tag prototype once
 * per resource, and Awake hides the prototype so that only the clones appear.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyBoxUgui : BuyBoxUi
{
    [SerializeField]
    private TextMeshProUGUI headerLabel;

    [SerializeField]
    private Button okButton;

    [SerializeField]
    private Button cancelButton;

    [SerializeField]
    private TextMeshProUGUI okButtonLabel;

    [SerializeField]
    private TextMeshProUGUI cancelButtonLabel;

    [SerializeField]
    private TextMeshProUGUI messageLabel;

    [SerializeField]
    private TextMeshProUGUI costLabel;

    [SerializeField]
    private PriceTagUgui priceTagPrototype;

    private List<PriceTagUgui> priceList;
  
    protected override void Awake()
    {
        // The prototype only serves as a template: it stays inactive, and each clone is switched
        // on in AddResourcePrice.
        priceTagPrototype.gameObject.SetActive( false );
        priceList = new List<PriceTagUgui>();
    }

    protected override void SetTitleText( string text )
    {
        headerLabel.text = text;
    }

    protected override void SetOkButtonText( string text )
    {
        okButtonLabel.text = text;
    }

    protected override void EnableOkButton( bool enableOkButton )
    {
        // Disabling keeps the OK button visible but unclickable, whereas HideCancelButton
        // deactivates the whole cancel button object.
        okButton.interactable = enableOkButton;
    }

    protected override void SetCancelButtonText( string text )
    {
        cancelButtonLabel.text = text;
    }

    protected override void SetMainText( string mainText )
    {
        messageLabel.text = mainText;
    }

    protected override void SetCostLabel( string costText )
    {
        costLabel.text = costText;
    }

    public override void HideCancelButton()
    {
        cancelButton.gameObject.SetActive( false );
    }

    protected override void DestroyWindow()
    {
        Destroy( gameObject );
    }

    protected override void ClearPrices()
    {
        foreach ( var priceTagUgui in priceList )
        {
            Destroy( priceTagUgui.gameObject );
        }
    }

    protected override void AddResourcePrice( string iconPath, float cost )
    {
        // Cloning under the prototype's parent puts each tag in the same container and layout as
        // the template.
        var priceGo = UguiTools.CreateChild( priceTagPrototype.gameObject, priceTagPrototype.transform.parent );
        // The clone is activated here because the prototype it was copied from was deactivated in
        // Awake.
        priceGo.SetActive( true );

        var priceTagUgui = priceGo.GetComponent<PriceTagUgui>();
        priceTagUgui.SetCost( cost );
        priceTagUgui.SetResourceIcon( iconPath );
    }
}
