/// <summary>
/// Tells the player that the system can only be swapped for another one, not taken out.
/// </summary>
public class GUIShopItemIsReplaceableOnlyWindow : GUIShopFilledHoldWindow
{
    public GUIShopItemIsReplaceableOnlyWindow(SmartRect parent) : base(parent, "%$bgo.EquipBuyPanel.gui_replaceableonly_layout.text_label%")
    {
    }
}
