// The close button in an NGUI window's title bar.
public class WindowCloseButtonWidget : ButtonWidget
{
}
