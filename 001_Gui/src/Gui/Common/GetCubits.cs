namespace Gui.Common
{
    // The "get cubits" button of the shop windows: it opens the hosting page's shop, as the
    // shop window's own button does.
    public class GetCubits : GuiButton
    {
        public GetCubits() : base("%$bgo.common.get_cubits%")
        {
            SetTooltip("%$bgo.common.get_cubits_tooltip%");
            Pressed = ShopWindow.OnGetCubits;
        }
    }
}
