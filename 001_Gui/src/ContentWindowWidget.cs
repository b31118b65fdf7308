using UnityEngine;

/// <summary>
/// A large NGUI window (options, wheel of fortune, rankings...) with a title bar and a close
/// button. Open windows are kept by the window manager, which stacks them and gives the front one
/// the focus; the close button closes the window unless the window set its own handler.
/// </summary>
public class ContentWindowWidget : WindowWidget
{
    // The window's title bar; its label shows the window's name.
    public class WindowTitleBar : MonoBehaviour
    {
        public UILabel TitleLabel;
    }

    public WindowTypes type;
    [SerializeField]
    private WindowTitleBar titleBar;
    [SerializeField]
    private WindowCloseButtonWidget closeButton;
    [SerializeField]
    private Vector2 windowSize;

    public WindowTitleBar TitleBar
    {
        get { return titleBar; }
    }

    public WindowCloseButtonWidget CloseButton
    {
        get { return closeButton; }
    }

    public Vector2 WindowSize
    {
        get { return windowSize; }
    }

    public int WindowDepth
    {
        get
        {
            UIPanel panel = GetComponent<UIPanel>();
            return panel != null ? panel.depth : 0;
        }
    }

    private static NguiWindowManager Manager
    {
        get { return ((GuiMediator)FacadeFactory.GetInstance().FetchView("GuiMediator")).Manager; }
    }

    public override void Start()
    {
        base.Start();
        if (closeButton.handleClick == null)
        {
            closeButton.handleClick = Close;
        }
    }

    public override void Open()
    {
        base.Open();
        Manager.RegisterContentWindow(this);
        OnWindowOpen();
    }

    public override void Close()
    {
        Manager.UnregisterContentWindow(this);
        base.Close();
        OnWindowClose();
    }

    public virtual void OnWindowOpen()
    {
    }

    public virtual void OnWindowClose()
    {
    }

    public virtual void OnFocus()
    {
    }

    public virtual void OnBlur()
    {
    }

    public virtual void OnScreenResize()
    {
    }
}
