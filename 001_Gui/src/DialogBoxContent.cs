using UnityEngine;

/// <summary>
/// Content of the NGUI dialog box. The simple dialogs put their texts into the title and text
/// labels; accepting or cancelling runs the matching action and closes the box.
/// </summary>
public class DialogBoxContent : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel textLabel;
    public Gui.AnonymousDelegate accept;
    public Gui.AnonymousDelegate cancel;

    public virtual void OnAccept()
    {
        Answer(accept);
    }

    public virtual void OnCancel()
    {
        Answer(cancel);
    }

    private static void Answer(Gui.AnonymousDelegate action)
    {
        ((GuiMediator)FacadeFactory.GetInstance().FetchView("GuiMediator")).Manager.HideDialogBox();
        if (action != null)
        {
            action();
        }
    }
}
