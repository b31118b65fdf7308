/// <summary>
/// Callback that receives one DialogAction per call.
/// </summary>
public delegate void HandleDialogAction(DialogAction action);
