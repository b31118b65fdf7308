/// <summary>
/// The message box kinds, numbered from zero in listed order.
/// </summary>
public enum MessageBoxType
{
    Dialog,
    Notify,
    NotifyStack,
    BannerBox,
    Picture,
    Help
}
