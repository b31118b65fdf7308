using Bigpoint.Core.Mvc.Facade;
using UnityEngine;

// The root of the NGUI windows: it gives them the session's facade and keeps their window
// manager.
public class NguiMvcRoot : MonoBehaviour
{
    public NguiWindowManager WindowManager { get; private set; }

    public Facade<Message> Facade
    {
        get { return FacadeFactory.GetInstance(); }
    }

    private void Awake()
    {
        WindowManager = new NguiWindowManager();
        WindowManager.BindMvcRoot(this);
        // The root's dialog box frame, closed until a dialog is shown; the manager needs it before
        // any window comes or goes.
        DialogBoxWidget dialogBox = NGUITools.AddChild<DialogBoxWidget>(gameObject);
        dialogBox.gameObject.SetActive(false);
        WindowManager.RegisterDialogBox(dialogBox);
    }
}
