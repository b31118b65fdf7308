/// <summary>
/// The question before logging out; confirming asks the server to disconnect, which answers with
/// the logout countdown.
/// </summary>
public static class ConfirmLogout
{
    private static DialogBoxUi openedBox;

    public static void Toggle()
    {
        if (openedBox != null)
        {
            openedBox.CloseWindow(MessageBoxActionType.Cancel);
            return;
        }
        openedBox = MessageBoxFactory.CreateDialogBox(BsgoCanvas.Windows);
        openedBox.SetContent(type =>
        {
            openedBox = null;
            if (type == MessageBoxActionType.Ok)
            {
                SceneProtocol.GetProtocol().RequestDisconnect();
            }
        }, "%$bgo.option_buttons.logout%", "%$bgo.option_buttons.logout_confirm%", "%$bgo.common.ok%", "%$bgo.common.cancel%");
    }
}
