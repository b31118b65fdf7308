/// <summary>
/// Abstract buy confirmation box. SetContent registers the close callback, fills the uppercased
/// title, the button texts and the body after localisation parsing, and sets whether OK can be
/// pressed. It then starts the optional auto-close countdown from the base class and rebuilds the
/// price tags from a Price, so subclasses only supply the widget setters.
/// </summary>
public abstract class BuyBoxUi : MessageBoxBase
{
    protected abstract void EnableOkButton( bool enableOkButton );
    protected abstract void SetCancelButtonText( string text );
    protected abstract void SetTitleText( string text );
    protected abstract void ClearPrices();
    protected abstract void AddResourcePrice( string iconPath, float cost );
    protected abstract void SetCostLabel( string costText );
    public abstract void HideCancelButton();

    public void SetContent( OnMessageBoxClose onClose, string titleText, string mainText, string okButtonText, string cancelButtonText, Price price, bool enableOkButton, uint timeToLive )
    {
        AddOnClosedAction( onClose );

        SetTitleText( Gui.Tools.ParseMessage( titleText ).ToUpper() );
        SetOkButtonText( Gui.Tools.ParseMessage( okButtonText ) );
        SetCancelButtonText( Gui.Tools.ParseMessage( cancelButtonText ) );

        EnableOkButton( enableOkButton );

        SetMainText( Gui.Tools.ParseMessage( mainText ) );

        // init auto timeout if validity time has been set before
        SetTimeToLive( timeToLive );

        // ClearPrices runs before the null check in SetPrice, so a null price leaves the box with
        // no price tags.
        SetPrice( price );

        SetCostLabel( Gui.Tools.ParseMessage( "%$bgo.mining_facility.cost_label%" ) );
    }

    public void OnCancelPressed()
    {
        CloseWindow( MessageBoxActionType.Cancel );
    }

    private void SetPrice( Price price )
    {
        ClearPrices();

        if ( price == null )
        {
            return;
        }

        foreach ( var item in price.items )
        {
            // negative value allowed (for generic refund functionality)
            float amount = item.Value;

            // The resource key supplies the icon path through its GUICard, and the amount is
            // passed on unchanged.
            AddResourcePrice( item.Key.GUICard.GUIIcon, amount );
        }
    }
}
