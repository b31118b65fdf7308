/*
 * Static factory for message boxes and similar windows. Each public method names a prefab and a
 * target canvas. The shared generic helper loads that prefab from the message box folder under
 * Resources, clones it under the canvas and returns its component of the requested type.
 */
using UnityEngine;

public class MessageBoxFactory
{
    public static SpecialOfferWindowUi CreateConversionCampaignOfferWindow()
    {
        var specialOfferWindowPanel = CreateMessageBoxWidget<SpecialOfferWindowUi>( "SpecialOfferWindowUgui", BsgoCanvas.Banner );

        return specialOfferWindowPanel;
    }

    public static BannerWindowUi CreateBannerWindow()
    {
        var bannerOfferWindowPanel = CreateMessageBoxWidget<BannerWindowUi>( "BannerWindowUgui", BsgoCanvas.Windows );

        return bannerOfferWindowPanel;
    }

    public static HelpPopup CreateHelpPopup()
    {
        var helpPopupDialog = CreateMessageBoxWidget<HelpPopup>( "HelpPopup", BsgoCanvas.Windows );

        return helpPopupDialog;
    }

    // returns the generic message box ui
    public static DialogBoxUi CreateDialogBox( BsgoCanvas canvas = BsgoCanvas.Windows )
    {
        var dialogBox = CreateMessageBoxWidget<DialogBoxUi>( "DialogBoxUgui", canvas );

        return dialogBox;
    }

    // returns a notify ui
    public static NotifyBoxUi CreateNotifyBox( BsgoCanvas canvas = BsgoCanvas.Windows )
    {
        return CreateMessageBoxWidget<NotifyBoxUi>( "NotifyBoxUgui", canvas );
    }

    public static RadioMessageBoxUi CreateRadioMessageBox()
    {
        var radioMessageBoxPanel = CreateMessageBoxWidget<RadioMessageBoxUi>( "RadioMessageBoxUgui", BsgoCanvas.Windows );

        return radioMessageBoxPanel;
    }

    public static BuyBoxUi CreateBuyBox()
    {
        var buyBoxPanel = CreateMessageBoxWidget<BuyBoxUi>( "BuyBoxUgui", BsgoCanvas.Windows );

        return buyBoxPanel;
    }

    /// <summary>
    /// The type constraint limits results to MessageBoxBase subclasses. GetComponent returns null
    /// if the prefab has no component of type T, and that null is passed on to the caller.
    /// </summary>
    private static T CreateMessageBoxWidget<T>( string prefabFilename, BsgoCanvas canvas = BsgoCanvas.Windows ) where T : MessageBoxBase
    {
        var msgBoxPrefab = Resources.Load<GameObject>( Paths.Ui.Prefabs + "/MessageBoxes/" + prefabFilename );

        // Each call creates a new instance, so repeated calls stack separate boxes on the canvas.
        var go = UguiTools.CreateChild( msgBoxPrefab, UguiTools.GetCanvas( canvas ).transform );

        var uiWidget = go.GetComponent<T>();

        return uiWidget;
    }
}
